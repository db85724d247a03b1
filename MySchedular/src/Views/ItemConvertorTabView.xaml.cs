/*
 * Code-behind for a WPF user control that adds no behavior beyond its XAML markup.
 */
namespace MySchedular.Views
{
	#region

	using System.Windows;
	using System.Windows.Controls;

	#endregion

	/// <summary>
	///     ItemConvertorTabView.xaml 的交互逻辑
	/// </summary>
	public partial class ItemConvertorTabView : UserControl
	{
		public ItemConvertorTabView()
		{
			this.InitializeComponent();
		}
	}
}
