/*
 * Edits the medical record attached to one appointment. LoadByApptId fetches the record as an
 * ApptHistoryItem through an ApptEvent and assigns it to Item. DoSave copies Item's fields into a
 * MedicalRecordDto and dispatches a merge. On success it sets IsSaved and reloads the same
 * appointment, so Item shows what was stored. PrepareData fills the section menu with Ids "0" to
 * "9". Setting SelectedIndex moves keyboard focus to that section's text field.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using MySchedular.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;

namespace MySchedular.ViewModels
{
    [Export(typeof(MedicalRecordEditViewModel))]
    public class MedicalRecordEditViewModel : ManagedViewModel<MedicalRecordEditView>
    {
        /// <summary>
        /// Set to true after any successful save and never reset in this class, so it stays true
        /// even if a later save fails.
        /// </summary>
        public bool IsSaved = false;

        private string _displayName = "填写/编辑病历卡/服务报告";

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        
        protected override void RefreshView()
        {
            
        }        

        public void PrepareData()
        {
            var menus = new List<ComboBoxListItem>();
            menus.Add(new ComboBoxListItem() { Id = "0", Display = "基本信息" });
            menus.Add(new ComboBoxListItem() { Id = "1", Display = "状况/症状" });
            menus.Add(new ComboBoxListItem() { Id = "2", Display = "历史/病史" });
            menus.Add(new ComboBoxListItem() { Id = "3", Display = "当前用药" });
            menus.Add(new ComboBoxListItem() { Id = "4", Display = "检查和诊断" });
            menus.Add(new ComboBoxListItem() { Id = "5", Display = "实验室检查" });
            menus.Add(new ComboBoxListItem() { Id = "6", Display = "治疗过程" });
            menus.Add(new ComboBoxListItem() { Id = "7", Display = "回诊结果" });
            menus.Add(new ComboBoxListItem() { Id = "8", Display = "专家评估" });
            menus.Add(new ComboBoxListItem() { Id = "9", Display = "文档图像" });
            Menus = menus;
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);

                // UpdateLayout forces a layout pass so the section's control is laid out and can
                // accept focus. Indexes 0 and 9, and anything outside 1–8, move no focus.
                switch (_selectedIndex)
                {
                    case 1: ThisView.UpdateLayout(); ThisView.Item_Presentation.Focus(); break;
                    case 2: ThisView.UpdateLayout(); ThisView.Item_MedicalHistory.Focus(); break;
                    case 3: ThisView.UpdateLayout(); ThisView.Item_CurrentMedications.Focus(); break;
                    case 4: ThisView.UpdateLayout(); ThisView.Item_PhysicalExam.Focus(); break;
                    case 5: ThisView.UpdateLayout(); ThisView.Item_ConfirmatoryTests.Focus(); break;
                    case 6: ThisView.UpdateLayout(); ThisView.Item_HospitalCourse.Focus(); break;
                    case 7: ThisView.UpdateLayout(); ThisView.Item_SubsequentCourse.Focus(); break;
                    case 8: ThisView.UpdateLayout(); ThisView.Item_Commentary.Focus(); break;                    
                }
            }
        }

        private List<ComboBoxListItem> _menus;
        public List<ComboBoxListItem> Menus
        {
            get { return _menus; }
            set { _menus = value; NotifyOfPropertyChange(() => Menus); }
        }

        public ApptHistoryItem _item;
        public ApptHistoryItem Item
        {
            get { return _item; }
            set
            {
                _item = value;

                NotifyOfPropertyChange(() => Item);

                // The index field defaults to 0, so this only corrects a negative index. Index 0
                // has no focus case, so the reset just raises the change notification.
                if (SelectedIndex < 0)
                {
                    SelectedIndex = 0;
                }
            }
        }        

        /// <summary>
        /// Runs synchronously on the calling thread. If the fetch fails, the error is shown and
        /// Item keeps its previous value.
        /// </summary>
        public void LoadByApptId(string apptId)
        {
            WaitCursor.Show();

            ApptEventResult result = (ApptEventResult)new EventDispatcher().Dispatch(
            new ApptEvent(ApptEvent.GetMedicalRecordByApptId)
            {
                Id = apptId
            });

            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            Item = result.HistoryItem;
        }

        public void DoSave()
        {
            MedicalRecordDto _medicalRecord = new MedicalRecordDto();

            // The record Id is copied only when the item already has one; otherwise the DTO goes
            // out with its default Id.
            if (!string.IsNullOrEmpty(Item.RecordId))
            {
                _medicalRecord.Id = Item.RecordId;
            }

            // The DTO's ApptId comes from the history item's Id and its CustId from ClientId. The
            // reload after saving uses that same ApptId.
            _medicalRecord.ApptId = Item.Id;
            _medicalRecord.MedicalHistory = Item.MedicalHistory;
            _medicalRecord.PhysicalExam = Item.PhysicalExam;
            _medicalRecord.Presentation = Item.Presentation;
            _medicalRecord.SubsequentCourse = Item.SubsequentCourse;
            _medicalRecord.Commentary = Item.Commentary;
            _medicalRecord.ConfirmatoryTests = Item.ConfirmatoryTests;
            _medicalRecord.CurrentMedications = Item.CurrentMedications;
            _medicalRecord.HospitalCourse = Item.HospitalCourse;
            _medicalRecord.CustId = Item.ClientId;
            _medicalRecord.FileIds = Item.FileIds;

            ApptEventResult result = (ApptEventResult)new EventDispatcher().Dispatch(
            new ApptEvent(ApptEvent.MergeMedicalRecord)
            {
                MedicalRecord = _medicalRecord
            });

            if (result.Success)
            {
                PopUpUtil.Info(SchedulerResource.Msg_C_Saved);
                IsSaved = true;
                // Reloading refreshes Item from the stored record, so the next save starts from
                // what was stored.
                LoadByApptId(_medicalRecord.ApptId);
            }
            else
            {
                PopUpUtil.Error(result.Msg);
            }
        }

        /// <summary>
        /// TryClose closes the dialog without saving, and IsSaved keeps its current value.
        /// </summary>
        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// Dispatcher.Invoke runs Focus on the UI thread and blocks the caller until it finishes. A
        /// null control is ignored.
        /// </summary>
        private void PutFocusOnControl(Control element)
        {
            if (element != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    (() => { element.Focus(); })
                );
            }
        }
    }
}
