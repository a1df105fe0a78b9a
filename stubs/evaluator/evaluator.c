/* Stand-in for the customer-evaluation device and its vendor driver Evaluator.dll: not the
 * vendor's code. It answers the driver's nine calls with the EVAL_RET_CODE values as a device
 * would. The customer's press is read from EVALUATOR_BUTTON (1 great ... 4 bad) at each call;
 * with EVALUATOR_UNPLUGGED set the device is gone. Each thing it does is told on stderr. */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

enum { RET_SUCCESS = 0, RET_PARAM_WRONG = 2, RET_DEVICE_NOT_FIND = 3, RET_EVALUATOR_CONNECTED = 6,
       RET_EVALUATOR_DISCONNECTED = 7, RET_EVALUATOR_NOT_PRESS = 11, RET_NOT_REQUEST_RESPONSE = 12 };

static int connected, requested;

static int pressed(void)
{
    const char *button = getenv("EVALUATOR_BUTTON");
    int value = button && *button ? atoi(button) : 0;
    fprintf(stderr, "evaluator: button read: %d\n", value);
    return value;
}

int EvlFind(void)
{
    int found = getenv("EVALUATOR_UNPLUGGED") == NULL;
    fprintf(stderr, "evaluator: device %s\n", found ? "found" : "not found");
    return found;
}

int EvlConnect(void)
{
    if (getenv("EVALUATOR_UNPLUGGED")) {
        connected = 0;
        fprintf(stderr, "evaluator: device not found\n");
        return RET_DEVICE_NOT_FIND;
    }
    if (connected) return RET_EVALUATOR_CONNECTED;
    connected = 1;
    fprintf(stderr, "evaluator: connected\n");
    return RET_SUCCESS;
}

int EvlDisconnect(void)
{
    if (!connected) return RET_EVALUATOR_DISCONNECTED;
    connected = requested = 0;
    fprintf(stderr, "evaluator: disconnected\n");
    return RET_SUCCESS;
}

int EvlPlayWelcome(void)
{
    if (!connected) return RET_EVALUATOR_DISCONNECTED;
    fprintf(stderr, "evaluator: welcome played\n");
    return RET_SUCCESS;
}

int EvlPlayThankYou(void)
{
    if (!connected) return RET_EVALUATOR_DISCONNECTED;
    fprintf(stderr, "evaluator: thank you played\n");
    return RET_SUCCESS;
}

int EvlSetStar(int count)
{
    if (!connected) return RET_EVALUATOR_DISCONNECTED;
    if (count < 0 || count > 5) return RET_PARAM_WRONG;
    fprintf(stderr, "evaluator: %d stars shown\n", count);
    return RET_SUCCESS;
}

int EvlSetVoiceLanguage(int type)
{
    if (!connected) return RET_EVALUATOR_DISCONNECTED;
    if (type < 0 || type > 5) return RET_PARAM_WRONG;
    fprintf(stderr, "evaluator: voice language %d set\n", type);
    return RET_SUCCESS;
}

int EvlRequestEvaluation(int block, int *button, int timeout)
{
    if (!connected) return RET_EVALUATOR_DISCONNECTED;
    if (!block) {
        requested = 1;
        fprintf(stderr, "evaluator: request armed\n");
        return RET_SUCCESS;
    }
    fprintf(stderr, "evaluator: waiting up to %d ms for a press\n", timeout);
    if (!(*button = pressed())) {
        usleep(timeout * 1000);
        return RET_EVALUATOR_NOT_PRESS;
    }
    return RET_SUCCESS;
}

int EvlGetPressedButton(int *button)
{
    if (!connected) return RET_EVALUATOR_DISCONNECTED;
    if (!requested) return RET_NOT_REQUEST_RESPONSE;
    if (!(*button = pressed())) return RET_EVALUATOR_NOT_PRESS;
    requested = 0;
    return RET_SUCCESS;
}
