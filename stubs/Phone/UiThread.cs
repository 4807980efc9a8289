// Part of the phone stand-in: the phone's UI thread, one for the process. Work posted to it runs
// in order; async code started on it comes back to it, as on a phone.
using System.Collections.Concurrent;

namespace Phone;

public class UiThread : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    public static readonly UiThread Main = new UiThread();

    /// <summary>Exceptions that reached the UI thread (an async void that threw).</summary>
    public static readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();

    private readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
    private readonly Thread thread;

    private UiThread()
    {
        thread = new Thread(() =>
        {
            SetSynchronizationContext(this);
            foreach ((SendOrPostCallback work, object state) in queue.GetConsumingEnumerable())
            {
                try
                {
                    work(state);
                }
                catch (Exception ex)
                {
                    Errors.Enqueue(ex);
                    Console.WriteLine("app error: " + ex);
                }
            }
        }) { IsBackground = true, Name = "UI" };
        thread.Start();
    }

    public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

    public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

    /// <summary>Runs f on the UI thread and waits for its result.</summary>
    public T Invoke<T>(Func<T> f)
    {
        if (Thread.CurrentThread == thread)
        {
            return f();
        }
        TaskCompletionSource<T> done = new TaskCompletionSource<T>();
        Post(_ =>
        {
            try { done.SetResult(f()); }
            catch (Exception ex) { done.SetException(ex); }
        }, null);
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action a) => Invoke(() => { a(); return true; });

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public bool Dispatch(Action action)
    {
        Post(_ => action(), null);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException("the phone stand-in has no timers");

    public IDispatcher GetForCurrentThread() => this;
}
