using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// 重做撤销状态值
    /// </summary>
    public interface IReDoUndoStatus
    {
        /// <summary>
        /// 是否可以撤销
        /// </summary>
        bool CanUnDo { get; }
        /// <summary>
        /// 是否可以重做
        /// </summary>
        bool CanReDo { get; }
    }
    /// <summary>
    /// 重做撤销管理接口
    /// </summary>
    public interface IRedoUndoManager : IReDoUndoStatus
    {
        /// <summary>
        /// 重做
        /// </summary>
        /// <returns></returns>
        DrawingResult ReDo(DrawingResult currentResult);
        /// <summary>
        /// 撤销
        /// </summary>
        /// <returns></returns>
        DrawingResult Undo(DrawingResult currentResult);
        /// <summary>
        /// 将一个改变推入或失效
        /// </summary>
        /// <param name="result"></param>
        void PushDrawingResult(DrawingResult result);
        /// <summary>
        /// 所有内存
        /// </summary>
        void Clear();
    }
}
