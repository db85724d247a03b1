/*
 * Collects a start and end date for a customer referral report. DoOk sends a report event carrying
 * that range and, on success, renders the returned items into a PDF that the system viewer opens.
 * The Escape key and DoClose both close the screen without producing a report.
 */
namespace MySchedular.ViewModels
{
	using System;
	using System.ComponentModel.Composition;
	using System.Windows;
	using System.Windows.Input;
	using Caliburn.Micro;
	using Com;
	using Util;
	using AppEvent.Event;
	using AppEvent.Result;

	[Export(typeof(CustReferralReportViewModel))]
	public class CustReferralReportViewModel : Screen
	{
		private string _displayName = AppResource.SchedulerResource.Msg_Cust_Referral_Report;
		public override string DisplayName {
			get { return _displayName; }
			set { _displayName = value; }
		}
		/// <summary>
		/// Both dates start at the moment the screen is created, so an untouched form asks for a
		/// range that begins and ends at the same instant.
		/// </summary>
		private DateTime _startDate = DateTime.Now;
		private DateTime _endDate = DateTime.Now;
		private bool _dateSelectEnabled;

		public DateTime StartDate {
			get { return _startDate; }
			set { 
				_startDate = value;
				NotifyOfPropertyChange (() => StartDate);
			}
		}

		public DateTime EndDate {
			get { return _endDate; }
			set { 
				_endDate = value;
				NotifyOfPropertyChange (() => EndDate);
			}
		}

		public bool DateSelectEnabled {
			get {
				return _dateSelectEnabled;
			}
			set {
				_dateSelectEnabled = value;
				NotifyOfPropertyChange (() => DateSelectEnabled);
			}
		}

		public void DoClose() {
			TryClose ();
		}
		public void PreviewKeyUp(KeyEventArgs e)
		{
			if (Key.Equals (e.Key, Key.Escape)) {
				DoClose ();
				return;	
			}
		}

		public void DoOk()
		{
			WaitCursor.Show ();
			// The same start and end dates go into both the report request and the PDF, so the
			// printed range matches the queried one.
			var rst = (ReportEventResult)new EventDispatcher ().
                          Dispatch (new ReportEvent(ReportEvent.CustReferral) { 
					StartDate = _startDate,
					EndDate = _endDate
				});
			// On failure the message is shown and no PDF is built.
			if (!rst.Success) {
				PopUpUtil.Error (rst.Msg);
				return;
			}
			FileUtil.OpenPdfUsingSystem(new CustReferralReport () { 
				Items = rst.CustReferralItems,
				StartDate = _startDate,
				EndDate = _endDate
			}.ToPdf());
		}
	}
}
