/* Stand-in for Tachyon's native library (tachyon_api): the callback registry and the queue that RunCallbacks
   delivers on the caller's thread, to the callback registered under a struct's id or to the call result
   registered for an API call handle. */
#include <stdlib.h>
#include <string.h>
#include "tachyon_api.h"

typedef void (*Dispatch)(void *data);

typedef struct {
	uint32_t type;
	uint64_t call;
	Dispatch result;
	Header *msg;
} Message;

static Dispatch _callbacks[256];
static Message *_queue;
static int _queued, _capacity;
static uint64_t _lastCall;

uint64_t post(uint32_t type, uint32_t size, Header *msg, bool isCall)
{
	msg->size = size;
	msg->type = type;
	msg->call = isCall ? ++_lastCall : 0;
	if (_queued == _capacity)
		_queue = realloc(_queue, (_capacity = _capacity ? _capacity * 2 : 16) * sizeof *_queue);
	_queue[_queued++] = (Message){ type, msg->call, NULL, msg };
	return msg->call;
}

uint16_t pack(uint8_t *strings, uint32_t capacity, uint32_t *used, const char *s)
{
	uint32_t length = strlen(s) + 1;
	if (*used == 0)
		*used = 1; /* offset 0 stays the empty string */
	if (*used + length > capacity || *used > UINT16_MAX)
		return 0;
	memcpy(strings + *used, s, length);
	*used += length;
	return *used - length;
}

void RegisterCallback(Dispatch callback, uint32_t callbackId)
{
	_callbacks[callbackId] = callback;
}

void UnregisterCallback(uint32_t callbackId)
{
	_callbacks[callbackId] = NULL;
}

void RegisterCallResult(Dispatch callback, uint64_t apiCall)
{
	for (int i = 0; i < _queued; i++)
		if (_queue[i].call == apiCall)
			_queue[i].result = callback;
}

void RunCallbacks(void)
{
	matchmaker_run();
	int count = _queued, kept = 0;
	for (int i = 0; i < count; i++) {
		Message m = _queue[i];
		Dispatch to = m.call ? m.result : _callbacks[m.type];
		if (m.call && !to) { /* a result waits for its RegisterCallResult */
			_queue[kept++] = m;
			continue;
		}
		if (to)
			to(m.msg);
		free(m.msg);
	}
	memmove(_queue + kept, _queue + count, (_queued - count) * sizeof *_queue);
	_queued -= count - kept;
}
