/*
 * Prints the command-line value that follows the shared flag, after unescaping it, and exits with
 * 0. If the flag or its value is missing, it prints a usage line and exits with 1.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using DeepL.NativeMessagingHost.Common;

using var disposables = new CompositeDisposable();
var messages = new Subject<string>().DisposeLaterBy(disposables);
// Subscribe before pushing a value, because a plain Subject does not replay, so a value pushed
// earlier would be lost.
var next = messages.NextAsync();

var flagIndex = Array.IndexOf(args, Constants.BrExtMessageCliFlag);
// With no flag, or with the flag as the last argument, completing with no element cancels the
// pending task and control reaches the catch.
if (flagIndex >= 0 && flagIndex + 1 < args.Length) messages.OnNext(args[flagIndex + 1]);
else messages.OnCompleted();

try
{
    Console.WriteLine((await next).Unescape());
    return 0;
}
catch (TaskCanceledException)
{
    Console.Error.WriteLine($"usage: example {Constants.BrExtMessageCliFlag} <message>");
    return 1;
}
