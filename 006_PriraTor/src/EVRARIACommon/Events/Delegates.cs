/*
 * Defines three delegate families for zero to five arguments: ones returning bool, ones returning
 * a Windows Forms Control, and ones returning void. A delegate name with a different number of
 * type parameters is a separate type, so each arity needs its own declaration.
 */
using System.Windows.Forms;

namespace PriraTor.EVRARIACommon.Events
{
    public delegate bool GenericBoolDelegate();

    public delegate bool GenericBoolDelegate<T>(T t);

    public delegate bool GenericBoolDelegate<T, U>(T t, U u);

    public delegate bool GenericBoolDelegate<T, U, V>(T t, U u, V v);

    public delegate bool GenericBoolDelegate<T, U, V, W>(T t, U u, V v, W w);

    public delegate bool GenericBoolDelegate<T, U, V, W, X>(T t, U u, V v, W w, X x);

    /// <summary>
    /// These return a Control, which is why System.Windows.Forms is imported.
    /// </summary>
    public delegate Control GenericControlDelegate();

    public delegate Control GenericControlDelegate<T>(T t);

    public delegate Control GenericControlDelegate<T, U>(T t, U u);

    public delegate Control GenericControlDelegate<T, U, V>(T t, U u, V v);

    public delegate Control GenericControlDelegate<T, U, V, W>(T t, U u, V v, W w);

    public delegate Control GenericControlDelegate<T, U, V, W, X>(T t, U u, V v, W w, X x);

    /// <summary>
    /// The parameterless form is the type of IPatternMatcher's TrainingImageUpdated event.
    /// </summary>
    public delegate void GenericDelegate();

    public delegate void GenericDelegate<T>(T t);

    public delegate void GenericDelegate<T, U>(T t, U u);

    public delegate void GenericDelegate<T, U, V>(T t, U u, V v);

    public delegate void GenericDelegate<T, U, V, W>(T t, U u, V v, W w);

    public delegate void GenericDelegate<T, U, V, W, X>(T t, U u, V v, W w, X x);
}
