/*
 * Declares a command cancellation contract and a derived contract that adds a settable results
 * path and a CanExecute check taking an object.
 */
namespace Quarizo.Commands
{
    public interface ICancelableCommand
    {
        bool IsCancelable { get; }
        bool Cancelled { get; }

        void Cancel();
    }

    public interface IOpenWithDownloadCommand : ICancelableCommand
    {
        string ResultsPath { get; set; }
        bool CanExecute(object parameter);
    }
}
