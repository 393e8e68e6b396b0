/*
 * Turns an observable into a task for its next element. The first element, error or completion
 * settles the task and drops the subscription, and an optional token can cancel it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DeepL.NativeMessagingHost.Common;

public static class ObservableExtensions
{
    public static Task<TElement> NextAsync<TElement>(this IObservable<TElement> observable,
        CancellationToken? cancellationToken = null)
    {
        var taskCompletionSource = new TaskCompletionSource<TElement>();
        IDisposable? subscription = null;

        // If the token is already cancelled, this callback runs at once, before any subscription
        // exists.
        var registration = cancellationToken?.Register(() =>
        {
            subscription?.Dispose();
            taskCompletionSource.TrySetCanceled();
        });

        // If the source emits during Subscribe, subscription is still null in these callbacks,
        // so it is disposed once Subscribe returns.
        subscription = observable.Subscribe(element =>
        {
            subscription?.Dispose();
            registration?.Dispose();
            taskCompletionSource.TrySetResult(element);
        }, exception =>
        {
            subscription?.Dispose();
            registration?.Dispose();
            taskCompletionSource.TrySetException(exception);
        }, () =>
        {
            subscription?.Dispose();
            registration?.Dispose();
            // Completing without an element cancels the task rather than failing it.
            taskCompletionSource.TrySetCanceled();
        });
        // Covers a source that settled the task during Subscribe, or a token that cancelled it
        // before Subscribe.
        if (taskCompletionSource.Task.IsCompleted) subscription.Dispose();

        return taskCompletionSource.Task;
    }
}
