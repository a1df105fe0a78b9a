using System;
using WelsaRio.Evaluator;

namespace WelsaRio.Evaluator.Example
{
    /// <summary>
    /// Opens the device, shows the stars given as the first argument, asks for a synchronous and
    /// then an asynchronous evaluation, and closes the device, printing each result.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            IEvaluator evaluator = new EvaluatorPJ203();

            Show("OpenConnection", evaluator.OpenConnection());
            Show("SetVisibleSign", evaluator.SetVisibleSign(int.Parse(args[0])));
            Show("RequestSyncEvaluation", evaluator.RequestSyncEvaluation());
            Show("RequestAsyncEvaluation", evaluator.RequestAsyncEvaluation());
            Show("GetAsyncEvaluationResult", evaluator.GetAsyncEvaluationResult());
            Show("CloseConnection", evaluator.CloseConnection());
        }

        private static void Show(string operation, OperationResult result)
        {
            Console.WriteLine("{0}: Success={1} ErrorCode={2} ErrorMessage={3} EvaluationResult={4}",
                operation, result.Success, result.ErrorCode, result.ErrorMessage, result.EvaluationResult);
        }
    }
}
