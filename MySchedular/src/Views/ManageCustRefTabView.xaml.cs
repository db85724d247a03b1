/*
 * Code-behind for a WPF user control whose constructor only builds the markup-defined elements.
 */
namespace MySchedular.Views
{
	#region

	using System.Windows;
	using System.Windows.Controls;

	#endregion

	/// <summary>
	///     ManageCustRefTabView.xaml 的交互逻辑
	/// </summary>
	public partial class ManageCustRefTabView : UserControl
	{
		public ManageCustRefTabView()
		{
			// Named XAML elements stay null until this call has run.
			this.InitializeComponent();
		}
	}
}
