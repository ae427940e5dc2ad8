/*
 * Classifies each finished backup entry by its event kind and tallies failures for the engine's
 * final status. HandleError is called per entry. It ignores completions and cancellations, and it
 * records missing files and access denials as flags without counting them. It counts other errors,
 * warnings, and entries left unfinished, and it also tallies errors that carry an exception by
 * their runtime type.
 */
using System;
using System.Collections.Generic;
using TorbeRo.Backup;
using TorbeRo.Base.Exceptions;

internal class ErrorTracker
{
    // Fields
    private readonly Dictionary<Type, int> _failedReasons = new Dictionary<Type, int>();
    private int _failedFiles;
    private bool _accessDenied;
    private bool _fileMissing;

    // Properties
    public Dictionary<Type, int> ErrorCountsByType
    {
        get { return _failedReasons; }
    }

    public int ErrorCount
    {
        get { return _failedFiles; }
        private set { _failedFiles = value; }
    }

    public bool AccessDenied
    {
        get { return _accessDenied; }
        private set { _accessDenied = value; }
    }

    public bool FileMissing
    {
        get { return _fileMissing; }
        private set { _fileMissing = value; }
    }

    // Methods
    public virtual void HandleError(BackupEntry file, TorbeRo.Backup.Engine.EngineInterruptedReason reason)
    {
        switch (file.Kind)
        {
            case EngineEventKind.Completed:
                {
                    // move to next file
                    return;
                }
            case EngineEventKind.Error:
                {
                    if (file.Error != null)
                    {
                        // Cancellations, aborted requests and the shared skipped-operation error
                        // are not failures. The skipped check compares the reference with
                        // SkippedOperation's instance.
                        if (file.Error is OperationCanceledException)
                        {
                            return;
                        }
                        if (file.Error is RequestAbortedException)
                        {
                            return;
                        }
                        if (file.Error == SkippedOperation.Instance().GetError())
                        {
                            return;
                        }
                        // Missing files and access denials only set a flag and return before
                        // ErrorCount++, so they never raise the count.
                        if (file.Error is System.IO.FileNotFoundException)
                        {
                            FileMissing = true;
                            return;
                        }
                        if (file.Error is UnauthorizedAccessException)
                        {
                            AccessDenied = true;
                            return;
                        }
                    }

                    // This line is also reached when Error is null. That case is counted but
                    // leaves the type tally untouched.
                    ErrorCount++;

                    if (file.Error != null)
                    {
                        // failed reasons
                        if (!_failedReasons.ContainsKey(file.Error.GetType()))
                        {
                            _failedReasons[file.Error.GetType()] = 1;
                        }
                        else
                        {
                            _failedReasons[file.Error.GetType()] =
                                _failedReasons[file.Error.GetType()] + 1;
                        }
                    }

                    return;
                }
            case EngineEventKind.Warning:
                {
                    Log2.Warning(LogMessages.Messages.bI(), file.GetPath(), file.Error == null ? string.Empty : file.Error.Message);
                    ErrorCount++;
                    break;
                }
            case EngineEventKind.InProgress:
                {
                    // An entry still running or pending counts as a failure only when the run was
                    // not interrupted. After an interruption it is expected and is not counted.
                    if (reason == TorbeRo.Backup.Engine.EngineInterruptedReason.None)
                    {
                        Log2.Error((object)string.Format(LogMessages.Messages.bi(), file.GetPath()));
                        ErrorCount++;
                    }
                    break;
                }
            case EngineEventKind.Pending:
                {
                    if (reason == TorbeRo.Backup.Engine.EngineInterruptedReason.None)
                    {
                        Log2.Error((object)string.Format(LogMessages.Messages.bJ(), file.GetPath()));
                        ErrorCount++;
                    }
                    break;
                }
        }
    }
}
