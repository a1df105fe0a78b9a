/*
 * Checks EvaluatorPJ203 through IEvaluator: repeated opening and closing, the accepted star range,
 * how a pressed button becomes an EvaluationResult in sync and async use, and how errors are
 * reported once the device is unplugged. Button and unplug state come from the environment
 * variables EVALUATOR_BUTTON and EVALUATOR_UNPLUGGED. The constructor clears both before every
 * test, and each test then sets only the ones it needs.
 */
using System;
using WelsaRio.Evaluator;
using Xunit;

namespace WelsaRio.Tests
{
    /// <summary>
    /// Runs EvaluatorPJ203 on the device stand-in (stubs/evaluator), whose state lasts for the
    /// whole process; the press and the unplugging are set through its environment variables.
    /// </summary>
    public class EvaluatorTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test starts with its
        /// own evaluator.
        /// </summary>
        private readonly IEvaluator evaluator = new EvaluatorPJ203();

        /// <summary>
        /// Environment variables are shared by the whole process, so a press or unplug set by an
        /// earlier test would otherwise reach this one; setting a variable to null removes it.
        /// </summary>
        public EvaluatorTests()
        {
            Environment.SetEnvironmentVariable("EVALUATOR_BUTTON", null);
            Environment.SetEnvironmentVariable("EVALUATOR_UNPLUGGED", null);
        }

        [Fact]
        public void OpenAndCloseSucceedWhetherOrNotConnected()
        {
            // Opening twice and closing twice must all succeed, so both calls are expected to
            // accept repetition.
            Assert.True(evaluator.OpenConnection().Success);
            Assert.True(evaluator.OpenConnection().Success);
            Assert.True(evaluator.CloseConnection().Success);
            Assert.True(evaluator.CloseConnection().Success);
        }

        [Fact]
        public void StarsFrom0To5AreShownAndOthersRefusedBeforeTheDevice()
        {
            // The accepted range is 0 to 5 inclusive; values just outside it, 6 and -1, give
            // ErrorCode -1.
            Assert.True(evaluator.SetVisibleSign(0).Success);
            Assert.True(evaluator.SetVisibleSign(5).Success);
            Assert.Equal(-1, evaluator.SetVisibleSign(6).ErrorCode);
            Assert.Equal(-1, evaluator.SetVisibleSign(-1).ErrorCode);
        }

        [Fact]
        public void SyncEvaluationReturnsThePressedButton()
        {
            Environment.SetEnvironmentVariable("EVALUATOR_BUTTON", "3");

            var result = evaluator.RequestSyncEvaluation();

            Assert.True(result.Success);
            Assert.Equal(EvaluationResult.REGULAR, result.EvaluationResult);
        }

        [Fact]
        public void AsyncEvaluationIsReadOnceTheButtonIsPressed()
        {
            Assert.True(evaluator.RequestAsyncEvaluation().Success);
            // Before any press, the driver's not-pressed code comes back as the ErrorCode, cast to
            // int.
            Assert.Equal((int)EvaluatorPJ203.EVAL_RET_CODE.RET_EVALUATOR_NOT_PRESS, evaluator.GetAsyncEvaluationResult().ErrorCode);

            Environment.SetEnvironmentVariable("EVALUATOR_BUTTON", "1");
            var result = evaluator.GetAsyncEvaluationResult();

            Assert.True(result.Success);
            Assert.Equal(EvaluationResult.GREAT, result.EvaluationResult);
        }

        [Fact]
        public void UnpluggedDevicePassesTheDriverCodeOnOpenAndMinusOneElsewhere()
        {
            Environment.SetEnvironmentVariable("EVALUATOR_UNPLUGGED", "1");

            // Only OpenConnection passes the driver's device-not-found code through; every later
            // call reports -1.
            Assert.Equal((int)EvaluatorPJ203.EVAL_RET_CODE.RET_DEVICE_NOT_FIND, evaluator.OpenConnection().ErrorCode);
            Assert.Equal(-1, evaluator.SetVisibleSign(1).ErrorCode);
            Assert.Equal(-1, evaluator.RequestSyncEvaluation().ErrorCode);
            Assert.Equal(-1, evaluator.RequestAsyncEvaluation().ErrorCode);
            Assert.Equal(-1, evaluator.GetAsyncEvaluationResult().ErrorCode);
            Assert.Equal(-1, evaluator.CloseConnection().ErrorCode);
        }
    }
}
