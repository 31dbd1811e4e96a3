/*
 * Brackets a scope with two actions: the optional pre action runs at once in the constructor, the
 * post action on each Dispose call. A using block therefore runs it on exit, even by exception.
 */
using System;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    public class DisposeActionCaller : IDisposable
    {
        private Action actionPost;

        public DisposeActionCaller(Action actionPost, Action actionPre = null)
        {
            this.actionPost = actionPost;
            if (actionPre != null)
            {
                actionPre.Invoke();
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            
            if (actionPost != null)
            {
                actionPost.Invoke();
            }
        }
    }
}
