/*
 * Delegates for callbacks with no, one or two arguments.
 */
namespace CommonWorkFlow
{
    public delegate void Callback();
    public delegate void Callback<T>(T arg);
    public delegate void Callback<T1, T2>(T1 arg1, T2 arg2);
}
