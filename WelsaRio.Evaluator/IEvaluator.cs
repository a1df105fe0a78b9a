/*
 * Contract for a rating device: connection, sign display, and blocking or two-step non-blocking
 * rating, each reporting through OperationResult.
 */
namespace WelsaRio.Evaluator
{
    public interface IEvaluator
    {
        OperationResult OpenConnection();
        OperationResult CloseConnection();
        OperationResult RequestSyncEvaluation();
        OperationResult RequestAsyncEvaluation();
        OperationResult GetAsyncEvaluationResult();
        OperationResult SetVisibleSign(int signValue);
    }
}
