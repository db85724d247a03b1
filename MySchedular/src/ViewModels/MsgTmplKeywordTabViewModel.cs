/*
 * An exported screen with no state, whose constructor does nothing.
 */
namespace MySchedular.ViewModels
{
    using System.ComponentModel.Composition;
    using Caliburn.Micro;
    using Com;

    [Export(typeof(MsgTmplKeywordTabViewModel))]
    public class MsgTmplKeywordTabViewModel : Screen
    {
        public MsgTmplKeywordTabViewModel()
        {
        }
    }
}
