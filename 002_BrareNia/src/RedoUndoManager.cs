/*
 * Keeps two stacks of drawing snapshots for undo and redo, and calls the callback, passing itself
 * as the status object, after each push, undo or redo. On undo and redo the caller passes in the
 * current state; a clone of it goes onto the opposite stack, and the popped snapshot is returned
 * for the caller to apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrareNia
{
    public class RedoUndoManager : IRedoUndoManager, IReDoUndoStatus
    {
        Stack<DrawingResult> mUndoStacks;
        Stack<DrawingResult> mReDoStacks;

        public Action<IReDoUndoStatus> RedoUndoChangedCallback { get; set; }

        public RedoUndoManager()
        {
            mUndoStacks = new Stack<DrawingResult>();
            mReDoStacks = new Stack<DrawingResult>();
        }

        /// <summary>
        /// 推送一个新的操作方法
        /// </summary>
        public void PushDrawingResult(DrawingResult result)
        {
            //克隆一份
            var val = result.Clone();

            // A new action discards the redo history.
            mReDoStacks.Clear();

            mUndoStacks.Push(val);

            if (RedoUndoChangedCallback != null)
                RedoUndoChangedCallback(this);
        }

        /// <summary>
        /// 撤销一次。并返回真实的结果集
        /// </summary>
        public DrawingResult Undo(DrawingResult currentResult)
        {
            // The check runs before popping, so an empty stack raises this message instead of the
            // Stack's own exception.
            if (!CanUnDo)
                throw new Exception("Can't undo");

            var result = mUndoStacks.Pop();

            // For example, undoing from state B while A is stored returns A and leaves B's clone
            // for a following ReDo.
            mReDoStacks.Push(currentResult.Clone());
            if (RedoUndoChangedCallback != null)
                RedoUndoChangedCallback(this);


            return result;
        }

        /// <summary>
        /// 重做一次。并返回真实的结果集
        /// </summary>
        public DrawingResult ReDo(DrawingResult currentResult)
        {
            if (!CanReDo)
                throw new Exception("Can't redo");

            mUndoStacks.Push(currentResult.Clone());

            var result = mReDoStacks.Pop();


            if (RedoUndoChangedCallback != null)
                RedoUndoChangedCallback(this);


            return result;
        }


        /// <summary>
        /// 是否可以继续重做
        /// </summary>
        public bool CanReDo
        {
            get { return this.mReDoStacks.Count > 0; }
        }

        /// <summary>
        /// 是否可以继续撤销
        /// </summary>
        public bool CanUnDo
        {
            get { return this.mUndoStacks.Count > 0; }
        }


        internal void ClearRecourses()
        {
            // Each stored snapshot has its data context's resources released and the context
            // detached before both stacks are emptied. The callback is not invoked here.
            mUndoStacks.ToList().ForEach(t =>
            {
                t.DataContext.ClearRecourses();
                t.DataContext = null;
            });

            mUndoStacks.Clear();

            mReDoStacks.ToList().ForEach(t =>
            {
                t.DataContext.ClearRecourses();
                t.DataContext = null;
            });
            mReDoStacks.Clear();
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Clear()
        {
            ClearRecourses();
        }
    }
}
