/*
 * Wraps a native evaluation-device library through P/Invoke and exposes it as IEvaluator, turning
 * each native return code into an OperationResult. Every public operation first calls
 * OpenConnection, which accepts both a new connection and an already-connected status, so callers
 * need not connect beforehand. Failures found in managed code report ErrorCode -1, while native
 * failures report the numeric EVAL_RET_CODE. A rating comes back either from one blocking request
 * or from a non-blocking request followed by GetAsyncEvaluationResult, and in both cases the
 * pressed button number is cast to EvaluationResult.
 */
using System.Runtime.InteropServices;

namespace WelsaRio.Evaluator
{
    public class EvaluatorPJ203 : IEvaluator
    {
        /// <summary>
        /// Passed as the Timeout argument to EvlRequestEvaluation in both the blocking and the
        /// non-blocking request.
        /// </summary>
        private const int EVALUATION_TIMEOUT = 15000;

        [DllImport("Evaluator.dll")]
        public static extern bool EvlFind();

        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlConnect();

        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlDisconnect();

        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlPlayWelcome();

        /// <summary>
        /// Block selects waiting or non-waiting mode; Button is passed by ref so the native side
        /// can write the pressed button into it.
        /// </summary>
        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlRequestEvaluation(bool Block, ref int Button, int Timeout);

        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlGetPressedButton(ref int Button);

        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlPlayThankYou();

        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlSetStar(int StarCount);

        [DllImport("Evaluator.dll")]
        public static extern EVAL_RET_CODE EvlSetVoiceLanguage(EVL_VOICE_TYPE type);

        public OperationResult OpenConnection()
        {
            var connectionResult = EvlConnect();

            // RET_EVALUATOR_CONNECTED counts as success, so the repeated connect made at the start
            // of every other operation does not fail once the device is already linked.
            if (connectionResult == EVAL_RET_CODE.RET_SUCCESS || connectionResult == EVAL_RET_CODE.RET_EVALUATOR_CONNECTED)
            {
                return SuccessResult();
            }

            return FailedResult((int)connectionResult, "Falha na conexão com o dispositivo de avaliação");
        }

        public OperationResult CloseConnection()
        {
            // Connects before disconnecting; if that connect fails, EvlDisconnect is not called
            // and ErrorCode is -1.
            if (!OpenConnection().Success)
            {
                return FailedResult(-1, "Falha no estabelecimento da conexão com o dispositivo de avaliação");
            }

            var disconnectResult = EvlDisconnect();
            if (disconnectResult == EVAL_RET_CODE.RET_SUCCESS)
            {
                return SuccessResult();
            }
            return FailedResult((int)disconnectResult, "Falha na desconexão com o dispositivo de avaliação");
        }

        public OperationResult SetVisibleSign(int signValue)
        {
            // The accepted range is 0 to 5 inclusive and is checked before any device call, so 6
            // or -1 returns ErrorCode -1 without connecting.
            if (signValue < 0 || signValue > 5)
            {
                return FailedResult(-1, "Valor para sinal visível (estrela) inválido");
            }
            if (!OpenConnection().Success)
            {
                return FailedResult(-1, "Falha no estabelecimento da conexão com o dispositivo de avaliação");
            }

            var evlStarResult = EvlSetStar(signValue);

            if (evlStarResult == EVAL_RET_CODE.RET_SUCCESS)
            {
                return SuccessResult();
            }
            return FailedResult((int)evlStarResult, "Falha na configuração de sinal visível (estrela)"); 
        }

        public OperationResult RequestSyncEvaluation()
        {
            if (!OpenConnection().Success)
            {
                return FailedResult(-1, "Falha no estabelecimento da conexão com o dispositivo de avaliação");
            }

            var buttonPressed = 0;
            // This is the blocking call; on success buttonPressed holds the rating, so 2 becomes
            // EvaluationResult.GOOD, and a number outside 1 to 4 is kept as an unnamed enum value.
            var evalRequestResult = EvlRequestEvaluation(true, ref buttonPressed, EVALUATION_TIMEOUT);

            if (evalRequestResult == EVAL_RET_CODE.RET_SUCCESS)
            {
                var result = SuccessResult();
                result.EvaluationResult = (EvaluationResult)buttonPressed;

                return result;
            }

            return FailedResult((int)evalRequestResult, "Falha na solicitação da avaliação - modo síncrono");
        }

        public OperationResult RequestAsyncEvaluation()
        {
            if (!OpenConnection().Success)
            {
                return FailedResult(-1, "Falha no estabelecimento da conexão com o dispositivo de avaliação");
            }

            var buttonPressed = 0;
            // This is the non-blocking request; whatever is written into buttonPressed is
            // discarded here, and the rating is read later through GetAsyncEvaluationResult.
            var evalRequestResult = EvlRequestEvaluation(false, ref buttonPressed, EVALUATION_TIMEOUT);

            if (evalRequestResult == EVAL_RET_CODE.RET_SUCCESS)
            {
                return SuccessResult();
            }

            return FailedResult((int)evalRequestResult, "Falha na solicitação da avaliação - modo assíncrono");
        }

        public OperationResult GetAsyncEvaluationResult()
        {
            if (!OpenConnection().Success)
            {
                return FailedResult(-1, "Falha no estabelecimento da conexão com o dispositivo de avaliação");
            }

            var buttonPressed = 0;
            // Reads the button for the earlier non-blocking request; a non-success native code
            // such as RET_EVALUATOR_NOT_PRESS becomes ErrorCode 11.
            var asyncResult = EvlGetPressedButton(ref buttonPressed);

            if (asyncResult == EVAL_RET_CODE.RET_SUCCESS)
            {
                var result = SuccessResult();
                result.EvaluationResult = (EvaluationResult)buttonPressed;

                return result;
            }

            return FailedResult((int)asyncResult, "Falha na leitura do botão pressionado");
        }

        private OperationResult SuccessResult()
        {
            // EvaluationResult stays at its default 0, which is not a named rating; only the two
            // rating-reading methods set it.
            return new OperationResult
            {
                Success = true,
                ErrorCode = 0
            };
        }

        private OperationResult FailedResult(int errorCode, string errorMessage)
        {
            return new OperationResult
            {
                Success = false,
                ErrorCode = errorCode,
                ErrorMessage = errorMessage
            };
        }

        /// <summary>
        /// These numeric values are what the native functions return, and failures copy them into
        /// OperationResult.ErrorCode, so RET_DEVICE_NOT_FIND yields 3.
        /// </summary>
        public enum EVAL_RET_CODE
        {
            RET_SUCCESS = 0,
            RET_ERROR_UNKNOW = 1,
            RET_PARAM_WRONG = 2,
            RET_DEVICE_NOT_FIND = 3,
            RET_DEVICE_OPEN_FAILED = 4,
            RET_DEVICE_CLOSE_FAILED = 5,
            RET_EVALUATOR_CONNECTED = 6,
            RET_EVALUATOR_DISCONNECTED = 7,
            RET_EVALUATOR_NOT_RESPONSE = 8,
            RET_EVALUATOR_HW_ERROR = 9,
            RET_EVALUATOR_CRC_ERROR = 10,
            RET_EVALUATOR_NOT_PRESS = 11,
            RET_NOT_REQUEST_RESPONSE = 12
        }

        public enum EVL_VOICE_TYPE
        {
            VL_VOICE_DEFAULT = 0,
            EVL_VOICE_CHINESE_FEMALE = 1,
            EVL_VOICE_CHINESE_MALE = 2,
            EVL_VOICE_ENGLISH_FEMAIL = 3,
            EVL_VOICE_ENGLISH_MALE = 4,
            EVL_VOICE_CUSTOMIZE = 5
        }

    }
}
