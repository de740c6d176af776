/* Stand-in for Tachyon's native library (tachyon_api) and the Jalmetro service behind it:
   what its files share. Structs are laid out as the managed SDK (Jalmetro.TachyonNET) lays them out. */
#ifndef TACHYON_API_H
#define TACHYON_API_H

#include <stdbool.h>
#include <stdint.h>

/* What the files share stays out of the library's exports. */
#define SHARED __attribute__((visibility("hidden")))

/* TResult */
enum { T_OK = 0, T_REQUEST_SUBMITTED = 1, T_INVALID_DATA_SENT = 2 };

/* The head of every struct sent to a callback or as an API call result. */
typedef struct {
	uint32_t size, type;
	uint64_t call;
	int32_t result;
	uint32_t attachmentHandle;
} Header;

/* Queues msg (calloc'ed, `size` bytes) for the next RunCallbacks under callback id `type`; an API call result
   (isCall) gets a new call handle, which is returned. */
SHARED uint64_t post(uint32_t type, uint32_t size, Header *msg, bool isCall);

/* Copies s into a packed strings buffer and gives its offset (0, the empty string, when it does not fit). */
SHARED uint16_t pack(uint8_t *strings, uint32_t capacity, uint32_t *used, const char *s);

/* Matchmaking: the service forms the match of a pending request (called at RunCallbacks);
   the game type of the match with this id, or NULL. */
SHARED void matchmaker_run(void);
SHARED const char *match_game_type(const uint8_t matchId[16]);

/* Leaderboards: the local player of the table. */
SHARED const uint8_t *local_persona(void);
SHARED const char *local_name(void);

#endif
