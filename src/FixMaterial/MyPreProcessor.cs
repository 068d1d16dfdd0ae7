/*
 * Revit calls this failures preprocessor when a transaction that uses it is committed. It deletes
 * warnings in message order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
namespace FixMaterial
{
    public class MyPreProcessor : IFailuresPreprocessor
    {
        FailureProcessingResult IFailuresPreprocessor.PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            IList<FailureMessageAccessor> failuresList = failuresAccessor.GetFailureMessages();
            //obs³uga bledow i ostrze¿eñ, re-library
            foreach (FailureMessageAccessor failure in failuresList)
            {
                if (failure.GetSeverity() == FailureSeverity.Warning)
                {
                    failuresAccessor.DeleteWarning(failure);
                }
                else
                {
                    failuresAccessor.ResolveFailure(failure);
                    // At the first error it resolves that error and returns at once, so any
                    // messages after it are not handled in this pass. If there are only warnings,
                    // processing continues.
                    return FailureProcessingResult.ProceedWithCommit;
                }
            }
            return FailureProcessingResult.Continue;
        }
    }
}
