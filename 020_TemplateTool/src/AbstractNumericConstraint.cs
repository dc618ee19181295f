/*
 * Abstract base for numeric constraints: subclasses supply Validate and HasTemplateConstraint,
 * while the base keeps a unit string and an AfterUpdate event. Calling Update raises that event,
 * but only when at least one handler is subscribed.
 */
using System;

namespace TemplateTool
{
    /// <summary>
    /// Base class for numeric constraints
    /// </summary>
    public abstract class AbstractNumericConstraint {
        public delegate void AfterUpdateHandler(object sender, System.EventArgs e);
        private AfterUpdateHandler afterUpdateHandlers;
        public abstract bool Validate();
        public abstract bool HasTemplateConstraint();
        /// <summary>
        /// Both accessors loop on compare-exchange: they build a new delegate from a snapshot of
        /// the field and retry if another thread changed the field meanwhile, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event AfterUpdateHandler AfterUpdate
        {
            add
            {
                AfterUpdateHandler current = afterUpdateHandlers;
                AfterUpdateHandler previous;
                do
                {
                    previous = current;
                    AfterUpdateHandler combined = (AfterUpdateHandler)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref afterUpdateHandlers, combined, previous);
                } while (current != previous);
            }
            remove
            {
                AfterUpdateHandler current = afterUpdateHandlers;
                AfterUpdateHandler previous;
                do
                {
                    previous = current;
                    AfterUpdateHandler reduced = (AfterUpdateHandler)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref afterUpdateHandlers, reduced, previous);
                } while (current != previous);
            }
        }
        /// <summary>
        /// Invokes the field without its own null check, relying on Update to call it only when
        /// handlers exist.
        /// </summary>
        protected virtual void RaiseAfterUpdateEvent()
        {
            afterUpdateHandlers(this, new System.EventArgs());
        }
        public void Update()
        {
            // A null field means no subscribers.
            if (afterUpdateHandlers != null)
            {
                RaiseAfterUpdateEvent();
            }
        }

        /// <summary>
        /// Unit of measurement
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// Indicates whether unit is set
        /// </summary>
        /// <returns></returns>
        public bool HasUnit()
        {
            // The unit starts empty, so this is false until a unit is assigned; assigning null
            // also makes it true.
            return (_unit != string.Empty);
        }
        protected string _unit = string.Empty;
    }
}
