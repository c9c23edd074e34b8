namespace Quarizo.Commands
{
    /// <summary>
    /// Marks a command whose progress counts may go down as well as up: a smaller count reported
    /// by a subtask replaces the current one.
    /// </summary>
    public interface IResetsProgressCommand
    {
    }
}
