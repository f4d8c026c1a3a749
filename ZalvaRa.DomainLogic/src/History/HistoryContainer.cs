/*
 * Undo/redo history of mementos held in two ring buffers. Do pushes onto the undo buffer and
 * clears redo; between BeginCompoundDo and EndCompound, it instead collects mementos into one
 * CompoundMemento that is undone and redone as a single step. Undo and Redo pop a memento, call
 * its Restore, and push the memento Restore returns onto the opposite buffer, so each Restore must
 * return the memento that reverses it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZalvaRa.DomainLogic.History
{
    public delegate void HistoryStateChangedDeleg(HistoryContainer hc);

    public class HistoryContainer
    {
        private const int DEFAULT_CAPACITY = 25;

        private RingBuffer<IMemento> UndoStack { get; set; }
        private RingBuffer<IMemento> RedoStack { get; set; }

        /// <summary>
        /// Non-null only while a compound step is open; Do routes mementos into it then.
        /// </summary>
        private CompoundMemento Compound;


        public HistoryContainer() : this(DEFAULT_CAPACITY)
        {
        }

        public HistoryContainer(int capacity)
        {
            this.UndoStack = new RingBuffer<IMemento>(capacity);
            this.RedoStack = new RingBuffer<IMemento>(capacity);
        }

        public void Clear()
        {
            UndoStack.Clear();
            RedoStack.Clear();

            StateChanged();
        }

        public void Do(IMemento m)
        {
            if (Compound == null)
                _Do(m);
            else
                Compound.Add(m);
        }

        private void _Do(IMemento m)
        {
            // A new action invalidates anything that could be redone.
            RedoStack.Clear();
            UndoStack.Push(m);

            StateChanged();
        }

        private bool _UndoRedoExecuting = false;

        public bool UndoRedoExecuting
        {
            get { return _UndoRedoExecuting; }
        }

        public int UndoCount
        {
            get { return UndoStack.Count; }
        }

        public int RedoCount
        {
            get { return RedoStack.Count; }
        }

        public void Undo()
        {
            // True while Restore runs, and readable through UndoRedoExecuting by code that Restore
            // triggers. Neither Undo nor Redo checks for an empty buffer, so callers test CanUndo
            // or CanRedo first.
            _UndoRedoExecuting = true;
            IMemento m = UndoStack.Pop();
            RedoStack.Push( m.Restore() );
            _UndoRedoExecuting = false;

            StateChanged();
        }

        public void Redo()
        {
            _UndoRedoExecuting = true;
            IMemento m = RedoStack.Pop();
            UndoStack.Push(m.Restore());
            _UndoRedoExecuting = false;

            StateChanged();
        }

        public bool CanUndo { get { return UndoStack.Count > 0; } }

        public bool CanRedo { get { return RedoStack.Count > 0; } }

        public void BeginCompoundDo()
        {
            Compound = new CompoundMemento();
        }

        /// <summary>
        /// An empty compound is dropped. StateChanged fires twice: once inside _Do and once here.
        /// </summary>
        public void EndCompound()
        {
            // Requires an open compound from BeginCompoundDo; without one, Compound is null here.
            if (Compound.items.Count > 0)
                _Do(Compound);
            Compound = null;
            StateChanged();
        }

        public IMemento PeekUndo()
        {
            if (UndoStack.Count > 0)
                return UndoStack.Peek();

            return null;
        }

        public IMemento PeekRedo()
        {
            if (RedoStack.Count > 0)
                return RedoStack.Peek();

            return null;
        }

        public void RemoveIf(Predicate<IMemento> pred)
        {
            // Raises no HistoryStateChanged, even when items are removed.
            RemoveIf(UndoStack, pred);
            RemoveIf(RedoStack, pred);
        }

        public void RemoveIf(RingBuffer<IMemento> stack, Predicate<IMemento> pred)
        {
            for (int i = 0; i < stack.Count; )
            {
                // A null Owner marks a CompoundMemento, and any other memento with a null Owner
                // would fail the cast. Compounds are filtered one level deep: a compound of [a, b]
                // with pred matching a keeps [b], and with pred matching both, the whole compound
                // is removed. The indexes advance only when nothing was removed, because RemoveAt
                // shifts the next item into place.
                if (stack.Items[i].Owner == null)
                {
                    CompoundMemento cm = (CompoundMemento)(stack.Items[i]);

                    for (int c = 0; c < cm.items.Count; )
                    {
                        if (pred(cm.items[c]))
                            cm.items.RemoveAt(c);
                        else
                            c++;
                    }

                    if (cm.items.Count == 0)
                        stack.Items.RemoveAt(i);
                    else
                        i++;
                }
                else
                {
                    if (pred(stack.Items[i]))
                        stack.Items.RemoveAt(i);
                    else
                        i++;
                }
            }
        }

        public event HistoryStateChangedDeleg HistoryStateChanged;


        private void StateChanged()
        {
            if (HistoryStateChanged != null)
                HistoryStateChanged(this);
        }
    }

    public class CompoundMemento : IMemento
    {
        public List<IMemento> items = new List<IMemento>();

        public void Add(IMemento m)
        {
            this.items.Add(m);
        }

        #region IMemento Members

        public HistoryOriginator Owner
        {
            get { return null; }
        }

        public IMemento Restore()
        {
            List<IMemento> res = new List<IMemento>();

            // Restores in reverse so later changes are undone first. For example, [a, b, c]
            // restores c, b, a and yields [c', b', a'], whose own Restore then runs a', b', c' in
            // the original order.
            for (int i = items.Count-1; i >= 0; i--) // restore from end
                res.Add(items[i].Restore());

            return new CompoundMemento() {items = res};
        }
        #endregion
    }
}
