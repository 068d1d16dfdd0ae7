// Stand-in for the CAD host's transactions and failure handling (Autodesk.Revit.DB, .Events): failures posted
// while a transaction is open go at its commit to its preprocessor, then to the FailuresProcessing event, and
// what is left is printed as the host would show it.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum FailureSeverity
    {
        Warning,
        Error
    }

    public enum FailureProcessingResult
    {
        Continue,
        ProceedWithCommit
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor preprocessor;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor failuresPreprocessor)
        {
            preprocessor = failuresPreprocessor;
            return this;
        }
    }

    public class FailureMessageAccessor
    {
        private readonly FailureSeverity severity;
        internal readonly string description;

        internal FailureMessageAccessor(FailureSeverity severity, string description)
        {
            this.severity = severity;
            this.description = description;
        }

        public FailureSeverity GetSeverity() => severity;
    }

    public class FailuresAccessor
    {
        private readonly Transaction transaction;

        internal FailuresAccessor(Transaction transaction)
        {
            this.transaction = transaction;
        }

        public IList<FailureMessageAccessor> GetFailureMessages() => new List<FailureMessageAccessor>(transaction.failures);

        public string GetTransactionName() => transaction.name;

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            transaction.failures.Remove(failure);
        }

        public void ResolveFailure(FailureMessageAccessor failure)
        {
            transaction.failures.Remove(failure);
        }
    }

    public class Transaction
    {
        private readonly Document document;
        private FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();
        internal readonly List<FailureMessageAccessor> failures = new List<FailureMessageAccessor>();
        internal string name;

        public Transaction(Document document)
        {
            this.document = document;
        }

        public void Start(string transactionName)
        {
            name = transactionName;
            document.transaction = this;
        }

        public FailureHandlingOptions GetFailureHandlingOptions() => failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options)
        {
            failureHandlingOptions = options;
        }

        /// <summary>
        /// Commit returns nothing here, unlike Revit, which returns a TransactionStatus; the
        /// preprocessor's result is dropped, and failures still left are printed to standard output
        /// rather than shown in a dialog.
        /// </summary>
        public void Commit()
        {
            FailuresAccessor accessor = new FailuresAccessor(this);
            if (failures.Count > 0 && failureHandlingOptions.preprocessor != null)
            {
                failureHandlingOptions.preprocessor.PreprocessFailures(accessor);
            }
            if (failures.Count > 0)
            {
                document.Application.ProcessFailures(accessor);
            }
            foreach (FailureMessageAccessor failure in failures)
            {
                Console.WriteLine(failure.GetSeverity() + ": " + failure.description);
            }
            failures.Clear();
            document.transaction = null;
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : EventArgs
    {
        private readonly FailuresAccessor failuresAccessor;

        internal FailuresProcessingEventArgs(FailuresAccessor failuresAccessor)
        {
            this.failuresAccessor = failuresAccessor;
        }

        public FailuresAccessor GetFailuresAccessor() => failuresAccessor;

        /// <summary>There is no later stage here for the result to steer.</summary>
        public void SetProcessingResult(FailureProcessingResult result)
        {
        }
    }
}
