/*
 * Code-behind for a WPF window; all layout and behavior come from its XAML.
 */
namespace MySchedular.Views
{
	#region

	using System.Windows;

	#endregion

	/// <summary>
	///     JinTuiHuoItemEditView.xaml 的交互逻辑
	/// </summary>
	public partial class JinTuiHuoItemEditView : Window
	{
		public JinTuiHuoItemEditView()
		{
			this.InitializeComponent();
		}
	}
}
