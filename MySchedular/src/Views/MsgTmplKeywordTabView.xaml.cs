/*
 * Only loads this tab's XAML, and sets no captions or tooltips in code.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Dto;

namespace MySchedular.Views
{
    public partial class MsgTmplKeywordTabView
    {
        public MsgTmplKeywordTabView()
        {
            InitializeComponent();
        }
    }
}
