/*
 * Unit tests for the shared extensions: Unescape, NextAsync and DisposeLaterBy. The NextAsync
 * tests cover taking the first element, cancelling on completion or on the token, passing on
 * errors, and releasing resources.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DeepL.NativeMessagingHost.Common;
using Xunit;

namespace NativeMessagingHost.Common.Tests;

public class ExtensionsTests
{
    [Fact]
    public void UnescapeTrimsUnescapesAndStripsOneQuoteEachEnd()
    {
        // Surrounding whitespace is trimmed and the outer quotes are removed, then the escapes
        // become tab, newline and literal quotes.
        Assert.Equal("a\tb\n\"c\"", "  \"a\\tb\\n\\\"c\\\"\" \n".Unescape());
        // Only one quote is stripped from each end, so the inner pair survives.
        Assert.Equal("\"x\"", "\"\"x\"\"".Unescape());
        // A lone quote counts as both the opening and the closing quote, which leaves an empty
        // string.
        Assert.Equal("", "\"".Unescape());
    }

    [Fact]
    public async Task NextAsyncTakesFirstElementAndUnsubscribes()
    {
        var subject = new Subject<int>();
        var task = subject.NextAsync();
        subject.OnNext(1);
        subject.OnNext(2);
        Assert.Equal(1, await task);
        // The subscription is dropped as soon as the first element arrives.
        Assert.False(subject.HasObservers);

        // BehaviorSubject sends its current value on subscription, so the task completes at once.
        var current = new BehaviorSubject<int>(3);
        Assert.Equal(3, await current.NextAsync());
        Assert.False(current.HasObservers);
    }

    [Fact]
    public async Task NextAsyncReleasesTokenOnceDone()
    {
        using var source = new CancellationTokenSource();
        var observable = new CountingObservable();
        var task = observable.NextAsync(source.Token);
        observable.Observer!.OnNext(1);
        Assert.Equal(1, await task);
        // Cancelling after completion must not dispose again, so the count stays at one.
        source.Cancel();
        Assert.Equal(1, observable.Disposals);
    }

    [Fact]
    public async Task NextAsyncCancelsOnCompletionOrToken()
    {
        var subject = new Subject<int>();
        var completed = subject.NextAsync();
        subject.OnCompleted();
        // Completion with no element cancels the task and does not fault it.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => completed);

        using var source = new CancellationTokenSource();
        var cancelled = new Subject<int>().NextAsync(source.Token);
        source.Cancel();
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => cancelled);
    }

    [Fact]
    public async Task NextAsyncFaultsWithSourceError()
    {
        var subject = new Subject<int>();
        var task = subject.NextAsync();
        var error = new InvalidOperationException();
        subject.OnError(error);
        // The source's own exception instance is passed through without wrapping.
        Assert.Same(error, await Assert.ThrowsAsync<InvalidOperationException>(() => task));
    }

    [Fact]
    public void DisposeLaterByReturnsInstanceDisposedWithParent()
    {
        var parent = new CompositeDisposable();
        var child = new BooleanDisposable();
        Assert.Same(child, child.DisposeLaterBy(parent));
        parent.Dispose();
        Assert.True(child.IsDisposed);
    }

    /// <summary>
    /// Subscribe returns the observable itself, so Disposals counts how many times the subscription
    /// is disposed.
    /// </summary>
    private sealed class CountingObservable : IObservable<int>, IDisposable
    {
        public IObserver<int>? Observer;
        public int Disposals;

        public IDisposable Subscribe(IObserver<int> observer)
        {
            Observer = observer;
            return this;
        }

        public void Dispose() => Disposals++;
    }
}
