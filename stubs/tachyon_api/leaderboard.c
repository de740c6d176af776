/* Stand-in for the leaderboards of Tachyon's native library (tachyon_api) and of the Jalmetro leaderboard
   service behind it: answers from the table tachyon_table.txt that ships next to this library
   (leagues, seasons, leaderboards, personas and their rankings, the local player). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "tachyon_api.h"

/* Callback ids of the result structs */
enum { MATCH_RESULT_RANKING = 206, LEADERBOARD_PAGE = 207, LIST_LEAGUES = 215, LIST_SEASONS = 217,
	LIST_LEADERBOARDS = 218, INITIAL_SCORE = 228 };

static const char *RULES[] = { "Unknown", "SRP", "ELO", "SPSS", "HighScore", "Campaign", "ValueSum", "ValueAverage" };
/* What the avatar url gets at each AvatarSize but None (Original, Large, Medium, Small) */
static const char *SIZES[] = { "", "?size=large", "?size=medium", "?size=small" };
#define AVATAR_NONE 4

typedef struct {
	uint16_t wins, losses, ties;
	int16_t currentStreak;
	uint16_t longestWinStreak, longestLossStreak, reserved1, reserved2, bracket;
	uint8_t bracketScore, maxBracketScore;
} SRPData;

typedef struct {
	int64_t score, secondaryScore;
	uint32_t rank;
	SRPData srp; /* the SPSS data is the head of it */
} Ranking;

typedef struct {
	uint64_t startTime, endTime;
	uint8_t id[16];
	uint16_t gameType, name;
	bool isActive;
} SeasonDetail;

typedef struct {
	Header h;
	struct { Ranking data; uint8_t personaId[16]; uint16_t name, avatarUrl; uint32_t reserved; } rankings[50];
	uint8_t seasonId[16], leaderboardId[16];
	uint32_t count;
	int32_t ruleType;
	uint16_t leaderboardType;
	uint8_t strings[9022];
} PageResponse;

typedef struct {
	Header h;
	struct { uint8_t leaderboardId[16]; Ranking data; int32_t ruleType; uint16_t leaderboardType; bool processed, reserved; } rankings[35];
	uint8_t seasonId[16];
	uint32_t count;
	uint8_t strings[4096];
} MatchResultResponse;

typedef struct {
	Header h;
	struct { uint8_t id[16]; uint16_t name, reserved; } leagues[48];
	uint32_t offset, count, totalCount;
	uint8_t strings[2048];
} LeaguesResponse;

typedef struct {
	Header h;
	SeasonDetail seasons[48];
	uint32_t offset, count, totalCount;
	uint8_t leagueId[16];
	uint16_t leagueName;
	uint8_t strings[2048];
} SeasonsResponse;

typedef struct {
	Header h;
	struct { uint8_t id[16]; int32_t ruleType; uint16_t leaderboardType, reserved; } leaderboards[64];
	uint32_t offset, count, totalCount;
	SeasonDetail season;
	uint8_t strings[4096];
} LeaderboardsResponse;

typedef struct {
	Header h;
	Ranking defaultRanking;
	uint8_t season[16], leaderboardId[16];
	int32_t ruleType;
	uint16_t leaderboardType;
	uint8_t strings[4096];
} InitialScoreResponse;

/* The table */
typedef struct { uint8_t id[16]; char *name; } League;
typedef struct { uint8_t id[16], league[16]; char *gameType, *name; uint64_t start, end; bool active; } Season;
typedef struct { uint8_t id[16], season[16]; char *type; int rule; int64_t startScore; } Board;
typedef struct { uint8_t id[16]; char *name, *avatar, *relation; } Persona;
typedef struct { uint8_t board[16], persona[16]; Ranking data; char *bracket; } Row;

static League _leagues[16];
static Season _seasons[64];
static Board _boards[128];
static Persona _personas[256];
static Row _rows[1024];
static int _leagueCount, _seasonCount, _boardCount, _personaCount, _rowCount, _local = -1;
static int _avatarSize;

static void guid(const char *s, uint8_t *id)
{
	static const int ORDER[16] = { 3, 2, 1, 0, 5, 4, 7, 6, 8, 9, 10, 11, 12, 13, 14, 15 };
	uint8_t bytes[16] = { 0 };
	for (int n = 0; *s && n < 16; s++)
		if (*s != '-')
			sscanf(s++, "%2hhx", &bytes[n++]);
	for (int i = 0; i < 16; i++)
		id[i] = bytes[ORDER[i]];
}

static uint64_t day(const char *s)
{
	struct tm t = { 0 };
	if (sscanf(s, "%d-%d-%d", &t.tm_year, &t.tm_mon, &t.tm_mday) != 3)
		return UINT64_MAX;
	t.tm_year -= 1900;
	t.tm_mon -= 1;
	return timegm(&t);
}

static int rule(const char *s)
{
	for (int i = 0; i < 8; i++)
		if (!strcmp(RULES[i], s))
			return i;
	return 0;
}

static void load(void)
{
	static bool loaded;
	if (loaded)
		return;
	loaded = true;
	Dl_info info;
	dladdr((void *)load, &info);
	char path[4096], line[1024], *f[16];
	snprintf(path, sizeof path, "%s", info.dli_fname);
	snprintf(line, sizeof line, "%s/tachyon_table.txt", dirname(path));
	FILE *file = fopen(line, "r");
	if (!file)
		return;
	while (fgets(line, sizeof line, file)) {
		line[strcspn(line, "\r\n")] = 0;
		int n = 0;
		for (char *s = line; s && n < 16; n++)
			f[n] = strsep(&s, "|");
		if (!strcmp(f[0], "league") && n >= 3) {
			League *l = &_leagues[_leagueCount++];
			guid(f[1], l->id);
			l->name = strdup(f[2]);
		} else if (!strcmp(f[0], "season") && n >= 8) {
			Season *s = &_seasons[_seasonCount++];
			*s = (Season){ .gameType = strdup(f[3]), .name = strdup(f[4]), .start = day(f[5]), .end = day(f[6]),
				.active = atoi(f[7]) };
			guid(f[1], s->id);
			guid(f[2], s->league);
		} else if (!strcmp(f[0], "leaderboard") && n >= 6) {
			Board *b = &_boards[_boardCount++];
			guid(f[1], b->id);
			guid(f[2], b->season);
			b->type = strdup(f[3]);
			b->rule = rule(f[4]);
			b->startScore = atoll(f[5]);
		} else if (!strcmp(f[0], "persona") && n >= 5) {
			Persona *p = &_personas[_personaCount];
			guid(f[1], p->id);
			p->name = strdup(f[2]);
			p->avatar = strdup(f[3]);
			p->relation = strdup(f[4]);
			if (!strcmp(f[4], "local"))
				_local = _personaCount;
			_personaCount++;
		} else if (!strcmp(f[0], "ranking") && n >= 14) {
			Row *r = &_rows[_rowCount++];
			guid(f[1], r->board);
			guid(f[2], r->persona);
			r->data = (Ranking){ atoll(f[3]), atoll(f[4]), 0, { atoi(f[5]), atoi(f[6]), atoi(f[7]), atoi(f[8]),
				atoi(f[9]), atoi(f[10]), 0, 0, 0, atoi(f[12]), atoi(f[13]) } };
			r->bracket = strdup(strcmp(f[11], "-") ? f[11] : "");
		}
	}
	fclose(file);
}

static Persona *persona(const uint8_t *id)
{
	load();
	for (int i = 0; i < _personaCount; i++)
		if (!memcmp(_personas[i].id, id, 16))
			return &_personas[i];
	return NULL;
}

const uint8_t *local_persona(void)
{
	load();
	return _local < 0 ? (const uint8_t *)"\0\0\0\0\0\0\0\0\0\0\0\0\0\0\0" : _personas[_local].id;
}

const char *local_name(void)
{
	load();
	return _local < 0 ? "" : _personas[_local].name;
}

static League *league(const uint8_t *id)
{
	load();
	for (int i = 0; i < _leagueCount; i++)
		if (!memcmp(_leagues[i].id, id, 16))
			return &_leagues[i];
	return NULL;
}

static Season *season(const uint8_t *id)
{
	load();
	for (int i = 0; i < _seasonCount; i++)
		if (!memcmp(_seasons[i].id, id, 16))
			return &_seasons[i];
	return NULL;
}

/* The active season of the game type (in the league, if one is given). */
static Season *current(const uint8_t *leagueId, const char *gameType)
{
	load();
	for (int i = 0; i < _seasonCount; i++)
		if (_seasons[i].active && !strcmp(_seasons[i].gameType, gameType ? gameType : "")
				&& (!leagueId || !memcmp(_seasons[i].league, leagueId, 16)))
			return &_seasons[i];
	return NULL;
}

static Board *board(const Season *s, const char *type)
{
	for (int i = 0; s && i < _boardCount; i++)
		if (!memcmp(_boards[i].season, s->id, 16) && !strcmp(_boards[i].type, type ? type : ""))
			return &_boards[i];
	return NULL;
}

/* The avatar url of persona who at the size last set: none at None. */
static const char *avatar(const Persona *who, char *url, size_t capacity)
{
	if (!who || _avatarSize == AVATAR_NONE)
		return "";
	snprintf(url, capacity, "%s%s", who->avatar, SIZES[_avatarSize]);
	return url;
}

static bool better(const Ranking *a, const Ranking *b)
{
	return a->score > b->score || (a->score == b->score && a->secondaryScore > b->secondaryScore);
}

/* The rank that a score has on the board: ranks follow the scores. */
static uint32_t rank(const Board *b, const Ranking *r)
{
	uint32_t rank = 1;
	for (int i = 0; i < _rowCount; i++)
		if (!memcmp(_rows[i].board, b->id, 16) && better(&_rows[i].data, r))
			rank++;
	return rank;
}

static Row *row(const Board *b, const uint8_t *personaId)
{
	for (int i = 0; i < _rowCount; i++)
		if (!memcmp(_rows[i].board, b->id, 16) && !memcmp(_rows[i].persona, personaId, 16))
			return &_rows[i];
	return NULL;
}

static Ranking ranked(const Board *b, Row *r, uint8_t *strings, uint32_t capacity, uint32_t *used)
{
	Ranking data = r->data;
	data.rank = rank(b, &data);
	data.srp.bracket = pack(strings, capacity, used, r->bracket);
	return data;
}

static int by_score(const void *a, const void *b)
{
	const Ranking *x = &(*(Row **)a)->data, *y = &(*(Row **)b)->data;
	return better(y, x) - better(x, y);
}

/* A page of the board of type `type` in season s: `count` rows from `offset`, or from the row of persona
   `from` when given; `friends` keeps only the friends and the local player. */
static uint64_t page(const Season *s, const char *type, bool friends, const uint8_t *from, int offset, uint32_t count)
{
	PageResponse *p = calloc(1, sizeof *p);
	const Board *b = board(s, type);
	if (!b) {
		p->h.result = T_INVALID_DATA_SENT;
		return post(LEADERBOARD_PAGE, sizeof *p, &p->h, true);
	}
	Row *rows[1024];
	int n = 0, start = offset;
	for (int i = 0; i < _rowCount; i++) {
		Persona *who = persona(_rows[i].persona);
		if (memcmp(_rows[i].board, b->id, 16) || (friends && (!who || !strcmp(who->relation, "-"))))
			continue;
		rows[n++] = &_rows[i];
	}
	qsort(rows, n, sizeof *rows, by_score);
	if (from) {
		start = n;
		for (int i = 0; i < n; i++)
			if (!memcmp(rows[i]->persona, from, 16))
				start = i + offset;
	}
	uint32_t used = 0;
	char url[1024];
	for (int i = start < 0 ? 0 : start; i < n && p->count < count && p->count < 50; i++) {
		Persona *who = persona(rows[i]->persona);
		p->rankings[p->count].data = ranked(b, rows[i], p->strings, sizeof p->strings, &used);
		memcpy(p->rankings[p->count].personaId, rows[i]->persona, 16);
		p->rankings[p->count].name = pack(p->strings, sizeof p->strings, &used, who ? who->name : "");
		p->rankings[p->count++].avatarUrl = pack(p->strings, sizeof p->strings, &used, avatar(who, url, sizeof url));
	}
	memcpy(p->seasonId, s->id, 16);
	memcpy(p->leaderboardId, b->id, 16);
	p->ruleType = b->rule;
	p->leaderboardType = pack(p->strings, sizeof p->strings, &used, b->type);
	return post(LEADERBOARD_PAGE, sizeof *p, &p->h, true);
}

uint64_t GetLeaderboardPage(const uint8_t *seasonId, const char *type, int offset, uint32_t count)
{
	return page(season(seasonId), type, false, NULL, offset, count);
}

uint64_t GetCurrentLeaderboardPage(const char *gameType, const char *type, int offset, uint32_t count)
{
	return page(current(NULL, gameType), type, false, NULL, offset, count);
}

uint64_t GetMyLeaderboardPage(const uint8_t *seasonId, const char *type, int offset, uint32_t count)
{
	return page(season(seasonId), type, false, local_persona(), offset, count);
}

uint64_t GetMyCurrentLeaderboardPage(const char *gameType, const char *type, int offset, uint32_t count)
{
	return page(current(NULL, gameType), type, false, local_persona(), offset, count);
}

uint64_t GetFriendLeaderboardPage(const uint8_t *seasonId, const char *type, int offset, uint32_t count)
{
	return page(season(seasonId), type, true, NULL, offset, count);
}

uint64_t GetCurrentFriendLeaderboardPage(const char *gameType, const char *type, int offset, uint32_t count)
{
	return page(current(NULL, gameType), type, true, NULL, offset, count);
}

uint64_t GetMyFriendLeaderboardPage(const uint8_t *seasonId, const char *type, int offset, uint32_t count)
{
	return page(season(seasonId), type, true, local_persona(), offset, count);
}

uint64_t GetMyCurrentFriendLeaderboardPage(const char *gameType, const char *type, int offset, uint32_t count)
{
	return page(current(NULL, gameType), type, true, local_persona(), offset, count);
}

uint64_t GetPersonaLeaderboardPage(const uint8_t *seasonId, const char *type, const uint8_t *personaId, int offset, uint32_t count)
{
	return page(season(seasonId), type, false, personaId, offset, count);
}

uint64_t GetCurrentPersonaLeaderboardPage(const char *gameType, const char *type, const uint8_t *personaId, int offset, uint32_t count)
{
	return page(current(NULL, gameType), type, false, personaId, offset, count);
}

int SetAvatarSize(int size)
{
	if (size < 0 || size > AVATAR_NONE)
		return T_INVALID_DATA_SENT;
	_avatarSize = size;
	return T_OK;
}

/* The local player's ranking on each leaderboard of the active season of the match's game type. */
uint64_t GetMyMatchResultRanking(const uint8_t *matchId)
{
	MatchResultResponse *m = calloc(1, sizeof *m);
	const char *gameType = match_game_type(matchId);
	Season *s = gameType ? current(NULL, gameType) : NULL;
	if (!s) {
		m->h.result = T_INVALID_DATA_SENT;
		return post(MATCH_RESULT_RANKING, sizeof *m, &m->h, true);
	}
	uint32_t used = 0;
	for (int i = 0; i < _boardCount && m->count < 35; i++) {
		Row *r = memcmp(_boards[i].season, s->id, 16) ? NULL : row(&_boards[i], local_persona());
		if (!r)
			continue;
		memcpy(m->rankings[m->count].leaderboardId, _boards[i].id, 16);
		m->rankings[m->count].data = ranked(&_boards[i], r, m->strings, sizeof m->strings, &used);
		m->rankings[m->count].ruleType = _boards[i].rule;
		m->rankings[m->count++].leaderboardType = pack(m->strings, sizeof m->strings, &used, _boards[i].type);
	}
	memcpy(m->seasonId, s->id, 16);
	return post(MATCH_RESULT_RANKING, sizeof *m, &m->h, true);
}

uint64_t ListLeagues(uint32_t offset)
{
	LeaguesResponse *l = calloc(1, sizeof *l);
	load();
	uint32_t used = 0;
	for (uint32_t i = offset; i < (uint32_t)_leagueCount && l->count < 48; i++) {
		memcpy(l->leagues[l->count].id, _leagues[i].id, 16);
		l->leagues[l->count++].name = pack(l->strings, sizeof l->strings, &used, _leagues[i].name);
	}
	l->offset = offset;
	l->totalCount = _leagueCount;
	return post(LIST_LEAGUES, sizeof *l, &l->h, true);
}

static SeasonDetail detail(const Season *s, uint8_t *strings, uint32_t capacity, uint32_t *used)
{
	SeasonDetail d = { s->start, s->end, { 0 }, pack(strings, capacity, used, s->gameType),
		pack(strings, capacity, used, s->name), s->active };
	memcpy(d.id, s->id, 16);
	return d;
}

uint64_t ListSeasons(const uint8_t *leagueId, uint32_t offset)
{
	SeasonsResponse *r = calloc(1, sizeof *r);
	League *l = league(leagueId);
	if (!l) {
		r->h.result = T_INVALID_DATA_SENT;
		return post(LIST_SEASONS, sizeof *r, &r->h, true);
	}
	uint32_t used = 0;
	for (int i = 0; i < _seasonCount; i++) {
		if (memcmp(_seasons[i].league, leagueId, 16))
			continue;
		if (r->totalCount++ >= offset && r->count < 48)
			r->seasons[r->count++] = detail(&_seasons[i], r->strings, sizeof r->strings, &used);
	}
	r->offset = offset;
	memcpy(r->leagueId, l->id, 16);
	r->leagueName = pack(r->strings, sizeof r->strings, &used, l->name);
	return post(LIST_SEASONS, sizeof *r, &r->h, true);
}

static uint64_t leaderboards(const Season *s, uint32_t offset)
{
	LeaderboardsResponse *r = calloc(1, sizeof *r);
	if (!s) {
		r->h.result = T_INVALID_DATA_SENT;
		return post(LIST_LEADERBOARDS, sizeof *r, &r->h, true);
	}
	uint32_t used = 0;
	for (int i = 0; i < _boardCount; i++) {
		if (memcmp(_boards[i].season, s->id, 16) || r->totalCount++ < offset || r->count >= 64)
			continue;
		memcpy(r->leaderboards[r->count].id, _boards[i].id, 16);
		r->leaderboards[r->count].ruleType = _boards[i].rule;
		r->leaderboards[r->count++].leaderboardType = pack(r->strings, sizeof r->strings, &used, _boards[i].type);
	}
	r->offset = offset;
	r->season = detail(s, r->strings, sizeof r->strings, &used);
	return post(LIST_LEADERBOARDS, sizeof *r, &r->h, true);
}

uint64_t ListLeaderboards(const uint8_t *seasonId, uint32_t offset)
{
	return leaderboards(season(seasonId), offset);
}

uint64_t ListActiveLeaderboards(const uint8_t *leagueId, const char *gameType, uint32_t offset)
{
	return leaderboards(current(leagueId, gameType), offset);
}

/* The ranking a player starts with on the leaderboard of this type in the active season of the game type. */
uint64_t GetInitialScore(const char *gameType, const char *type)
{
	InitialScoreResponse *r = calloc(1, sizeof *r);
	Season *s = current(NULL, gameType);
	Board *b = board(s, type);
	if (!b) {
		r->h.result = T_INVALID_DATA_SENT;
		return post(INITIAL_SCORE, sizeof *r, &r->h, true);
	}
	uint32_t used = 0;
	r->defaultRanking.score = b->startScore;
	r->defaultRanking.rank = rank(b, &r->defaultRanking);
	memcpy(r->season, s->id, 16);
	memcpy(r->leaderboardId, b->id, 16);
	r->ruleType = b->rule;
	r->leaderboardType = pack(r->strings, sizeof r->strings, &used, b->type);
	return post(INITIAL_SCORE, sizeof *r, &r->h, true);
}
