/*
 * Receives the controller's program-variable notifications and forwards each one, with its Var
 * argument, to at most one .NET delegate. IVarsEvents_EventProvider creates one instance per
 * subscribed handler and sets a single delegate field plus the Advise cookie. On removal it
 * unadvises the helper by that cookie.
 */
namespace QuaneMex
{
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class IVarsEvents_SinkHelper : IVarsEvents
    {
        
        public IVarsEvents_CreateEventHandler m_CreateDelegate;
        
        public IVarsEvents_DeleteEventHandler m_DeleteDelegate;
        
        public IVarsEvents_ChangeEventHandler m_ChangeDelegate;
        
        public IVarsEvents_RenameEventHandler m_RenameDelegate;
        
        public IVarsEvents_ReallocEventHandler m_ReallocDelegate;
        
        public IVarsEvents_CommentChangeEventHandler m_CommentChangeDelegate;
        
        /// <summary>
        /// Written by the provider right after Advise and read back only for Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Var is passed on by reference, so any value a handler assigns to it is what this
        /// method's caller sees once the handler returns.
        /// </summary>
        public void Create(ref object Var)
        {
            if ((this.m_CreateDelegate != null))
            {
                this.m_CreateDelegate(ref Var);
            }
        }
        
        public void Delete(ref object Var)
        {
            if ((this.m_DeleteDelegate != null))
            {
                this.m_DeleteDelegate(ref Var);
            }
        }
        
        public void Change(ref object Var)
        {
            if ((this.m_ChangeDelegate != null))
            {
                this.m_ChangeDelegate(ref Var);
            }
        }
        
        public void Rename(ref object Var)
        {
            if ((this.m_RenameDelegate != null))
            {
                this.m_RenameDelegate(ref Var);
            }
        }
        
        public void Realloc(ref object Var)
        {
            if ((this.m_ReallocDelegate != null))
            {
                this.m_ReallocDelegate(ref Var);
            }
        }
        
        /// <summary>
        /// Like the other five methods, this does nothing when its field is null. That is the case
        /// for every event except the one the helper was created for.
        /// </summary>
        public void CommentChange(ref object Var)
        {
            if ((this.m_CommentChangeDelegate != null))
            {
                this.m_CommentChangeDelegate(ref Var);
            }
        }
        
        internal IVarsEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CreateDelegate = null;
            this.m_DeleteDelegate = null;
            this.m_ChangeDelegate = null;
            this.m_RenameDelegate = null;
            this.m_ReallocDelegate = null;
            this.m_CommentChangeDelegate = null;
        }
    }
}
