/*
 * Exposes undo/redo availability and stack clearing; DrawingEnginee implements it.
 */
namespace BrareNia
{
    public interface IReDoUndoStatus
    {
        bool CanReDo { get; }
        bool CanUnDo { get; }
        void ClearRedoUndoStacks();
    }
}
