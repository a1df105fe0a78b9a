/*
 * Outcome returned by every IEvaluator operation; ErrorCode and ErrorMessage describe failures,
 * and EvaluationResult carries a rating from GREAT (1) to BAD (4).
 */
namespace WelsaRio.Evaluator
{
    public class OperationResult
    {
        public bool Success { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public EvaluationResult EvaluationResult { get; set; }
    }

    public enum EvaluationResult
    {
        GREAT = 1, GOOD = 2, REGULAR = 3, BAD = 4
    }
}
