using System;
using System.Threading;
using System.Threading.Tasks;

namespace DeepL.NativeMessagingHost.Common;

public static class ObservableExtensions
{
    /// <summary>
    /// Completes with the first element only; completion before any element, or cancellation,
    /// yields a cancelled task, and an error faults it.
    /// </summary>
    public static Task<TElement> NextAsync<TElement>(this IObservable<TElement> observable,
        CancellationToken? cancellationToken = null)
    {
        var taskCompletionSource = new TaskCompletionSource<TElement>();
        IDisposable? subscription = null;

        cancellationToken?.Register(() =>
        {
            subscription?.Dispose();
            taskCompletionSource.TrySetCanceled();
        });

        // If the source emits during Subscribe, subscription is still null here, so the
        // subscription stays alive until the caller disposes elsewhere.
        subscription = observable.Subscribe(element =>
        {
            subscription?.Dispose();
            taskCompletionSource.TrySetResult(element);
        }, exception =>
        {
            subscription?.Dispose();
            taskCompletionSource.TrySetException(exception);
        }, () =>
        {
            subscription?.Dispose();
            taskCompletionSource.TrySetCanceled();
        });

        return taskCompletionSource.Task;
    }
}
