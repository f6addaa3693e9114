/*
 * A last-in-first-out stack of Tag built on List<Tag>, with the list's end as the top.
 */
using System.Collections.Generic;

namespace Zaltevik.ProcedureSplitter
{
    internal class Stack : List<Tag>
    {
        //Empty default
        internal Stack() : base() { }

        //Add
        internal void Push(Tag tag)
            => Add(tag);

        //Remove last
        internal void Pop()
        {
            if (Count == 0)
            {
                // Popping an empty stack does nothing instead of throwing.
                return;
            }

            RemoveAt(Count - 1);
        }

        //Get last without removing
        internal Tag Peek()
        {
            if (Count == 0)
            {
                // An empty stack yields null, so callers must check for it.
                return null;
            }

            return this[Count - 1];
        }
    }
}
