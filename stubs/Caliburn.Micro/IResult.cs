// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the result type
// of an action written as a coroutine (ProgressDialogViewModel.StartAsyncWork returns
// IEnumerable<IResult>); an action returning such results has each one executed in turn.
namespace Caliburn.Micro
{
    public interface IResult
    {
        /// <summary>Runs the result; context is the element whose event started the action.
        /// Results run one after another on the UI thread and must finish before returning.</summary>
        void Execute(object context);
    }
}
