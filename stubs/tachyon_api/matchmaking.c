/* Stand-in for the matchmaking of Tachyon's native library (tachyon_api) and of the Jalmetro matchmaker
   behind it. The caller is its only client: a request forms, at the next RunCallbacks, a match with the
   caller as host and sole player; the statistics count what the matchmaker has seen. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "tachyon_api.h"

#define STATUS_NOTIFICATION 2
#define MATCHMAKER_STATISTICS 219

/* StatusNotification_t.MessageType, UpdateData_t.UpdateStatus */
enum { MSG_UPDATE = 1, MSG_MATCH_FOUND = 3, MSG_MATCH_READY = 4, MSG_REQUEST_CANCEL = 7 };
enum { STATUS_SEARCHING = 2 };

typedef struct { uint16_t key, value; } KeyValue;

typedef struct {
	uint8_t personaId[16];
	uint64_t providerId;
	uint32_t playerIpAddress;
	int32_t teamNumber;
	uint16_t name;
	int32_t providerTypeId;
} Player;

typedef struct {
	Header h;
	int32_t statusType;
	struct { int32_t status; uint32_t estimatedTimeRemaining; } update;
	struct { uint64_t providerServerId; uint32_t serverIpAddress; uint16_t serverPort; } matchReady;
	struct {
		Player players[16];
		KeyValue filters[32], parameters[32];
		uint8_t matchId[16];
		uint32_t playerCount, filterCount, parameterCount;
		uint16_t token;
		bool isHost;
	} matchFound;
	struct { uint8_t personaId[16]; uint64_t providerId; int32_t providerType; bool isHost; } playerLeft;
	uint16_t errorMessage;
	uint8_t strings[4096];
} StatusNotification;

typedef struct {
	Header h;
	uint32_t averageWaitTime, connectedPlayers, matchesLastHour, playersLastHour;
} StatisticsResponse;

typedef struct { char *key, *value; } Pair;

/* What a request carries besides its spec. */
typedef struct {
	Pair filters[32], parameters[32];
	uint32_t filterCount, parameterCount, dataSize;
	uint8_t *data;
} Criteria;

enum { SEARCHING, FOUND, READY, CANCELLED };

typedef struct {
	uint8_t league[16];
	char *gameType, *leaderboardType;
	uint32_t teams, perTeam;
	Criteria criteria;
	int state;
	bool formed;
	time_t requested, found;
	uint8_t matchId[16];
	char token[32];
} Request;

static Criteria _adding; /* added for the next request */
static Request *_requests;
static int _requestCount, _current = -1;
static struct { uint64_t providerId; uint32_t ip; uint16_t port; char *token; } _host;

static char *copy(const char *s)
{
	return strdup(s ? s : "");
}

static int add(Pair *pairs, uint32_t *count, const char *key, const char *value)
{
	uint32_t i = 0;
	while (i < *count && strcmp(pairs[i].key, key))
		i++;
	if (i == 32)
		return T_INVALID_DATA_SENT;
	if (i == *count)
		pairs[(*count)++].key = copy(key);
	else
		free(pairs[i].value);
	pairs[i].value = copy(value);
	return T_OK;
}

int AddFilter(const char *key, const char *value)
{
	return add(_adding.filters, &_adding.filterCount, key, value);
}

int AddParameter(const char *key, const char *value)
{
	return add(_adding.parameters, &_adding.parameterCount, key, value);
}

int AddMatchData(const uint8_t *data, uint32_t size)
{
	_adding.data = realloc(_adding.data, _adding.dataSize + size);
	memcpy(_adding.data + _adding.dataSize, data, size);
	_adding.dataSize += size;
	return T_OK;
}

static StatusNotification *notification(int statusType)
{
	StatusNotification *n = calloc(1, sizeof *n);
	n->statusType = statusType;
	return n;
}

static void notify(StatusNotification *n)
{
	post(STATUS_NOTIFICATION, sizeof *n, &n->h, false);
}

int RequestMatch(const uint8_t *league, const char *gameType, const char *leaderboardType, uint32_t teamCount, uint32_t playersPerTeam)
{
	if (!gameType || !*gameType || !teamCount || !playersPerTeam)
		return T_INVALID_DATA_SENT;
	_requests = realloc(_requests, (_requestCount + 1) * sizeof *_requests);
	Request *r = &_requests[_current = _requestCount++];
	*r = (Request){ .gameType = copy(gameType), .leaderboardType = copy(leaderboardType), .teams = teamCount,
		.perTeam = playersPerTeam, .criteria = _adding, .state = SEARCHING, .requested = time(NULL) };
	memcpy(r->league, league, 16);
	memset(&_adding, 0, sizeof _adding);
	StatusNotification *n = notification(MSG_UPDATE);
	n->update.status = STATUS_SEARCHING;
	notify(n);
	return T_REQUEST_SUBMITTED;
}

void matchmaker_run(void)
{
	if (_current < 0 || _requests[_current].state != SEARCHING)
		return;
	Request *r = &_requests[_current];
	r->state = FOUND;
	r->formed = true;
	r->found = time(NULL);
	memcpy(r->matchId, &_requestCount, sizeof _requestCount);
	memcpy(r->matchId + 8, "tachyon", 8);
	snprintf(r->token, sizeof r->token, "match-%d", _requestCount);

	StatusNotification *n = notification(MSG_MATCH_FOUND);
	uint32_t used = 0;
	for (uint32_t i = 0; i < r->criteria.filterCount; i++) {
		n->matchFound.filters[i].key = pack(n->strings, sizeof n->strings, &used, r->criteria.filters[i].key);
		n->matchFound.filters[i].value = pack(n->strings, sizeof n->strings, &used, r->criteria.filters[i].value);
	}
	for (uint32_t i = 0; i < r->criteria.parameterCount; i++) {
		n->matchFound.parameters[i].key = pack(n->strings, sizeof n->strings, &used, r->criteria.parameters[i].key);
		n->matchFound.parameters[i].value = pack(n->strings, sizeof n->strings, &used, r->criteria.parameters[i].value);
	}
	n->matchFound.filterCount = r->criteria.filterCount;
	n->matchFound.parameterCount = r->criteria.parameterCount;
	memcpy(n->matchFound.matchId, r->matchId, 16);
	n->matchFound.token = pack(n->strings, sizeof n->strings, &used, r->token);
	n->matchFound.isHost = true;
	n->matchFound.playerCount = 1;
	memcpy(n->matchFound.players[0].personaId, local_persona(), 16);
	n->matchFound.players[0].name = pack(n->strings, sizeof n->strings, &used, local_name());
	notify(n);
}

const char *match_game_type(const uint8_t matchId[16])
{
	for (int i = 0; i < _requestCount; i++)
		if (_requests[i].formed && !memcmp(_requests[i].matchId, matchId, 16))
			return _requests[i].gameType;
	return NULL;
}

int HostMatch(const char *token)
{
	free(_host.token);
	_host.token = copy(token);
	return T_OK;
}

int SetMatchConnectionInformation(uint64_t providerId, uint32_t hostIp, uint16_t hostPort)
{
	_host.providerId = providerId;
	_host.ip = hostIp;
	_host.port = hostPort;
	return T_OK;
}

int AcceptMatch(void)
{
	if (_current < 0 || _requests[_current].state != FOUND)
		return T_INVALID_DATA_SENT;
	_requests[_current].state = READY;
	_current = -1;
	StatusNotification *n = notification(MSG_MATCH_READY);
	n->matchReady.providerServerId = _host.providerId;
	n->matchReady.serverIpAddress = _host.ip;
	n->matchReady.serverPort = _host.port;
	notify(n);
	return T_OK;
}

int CancelMatchRequest(void)
{
	if (_current < 0)
		return T_INVALID_DATA_SENT;
	_requests[_current].state = CANCELLED;
	_current = -1;
	notify(notification(MSG_REQUEST_CANCEL));
	return T_OK;
}

uint64_t GetMatchmakerStatistics(const uint8_t *league, const char *gameType, const char *leaderboardType, uint32_t teamCount, uint32_t playersPerTeam)
{
	StatisticsResponse *s = calloc(1, sizeof *s);
	time_t now = time(NULL), waited = 0;
	for (int i = 0; i < _requestCount; i++) {
		Request *r = &_requests[i];
		if (memcmp(r->league, league, 16) || strcmp(r->gameType, gameType ? gameType : "")
				|| strcmp(r->leaderboardType, leaderboardType ? leaderboardType : "")
				|| r->teams != teamCount || r->perTeam != playersPerTeam)
			continue;
		if (i == _current)
			s->connectedPlayers++;
		if (now - r->requested < 3600)
			s->playersLastHour++;
		if (r->formed && now - r->found < 3600) {
			s->matchesLastHour++;
			waited += r->found - r->requested;
		}
	}
	if (s->matchesLastHour)
		s->averageWaitTime = waited / s->matchesLastHour;
	return post(MATCHMAKER_STATISTICS, sizeof *s, &s->h, true);
}
