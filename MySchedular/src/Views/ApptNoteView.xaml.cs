/*
 * Code-behind for a WPF window whose constructor only loads its XAML-defined content.
 */
namespace MySchedular.Views
{
	#region

	using System.Windows;

	#endregion

	/// <summary>
	///     ApptNoteView.xaml 的交互逻辑
	/// </summary>
	public partial class ApptNoteView : Window
	{
		public ApptNoteView()
		{
			this.InitializeComponent();
		}
	}
}
