/*
 * Declares the managed entry points into the native library named by TachyonDLL. Each extern
 * method binds by its own name to a cdecl export, and three sequential structs mirror native
 * records that the storage calls take by reference. Strings cross through a custom marshaler that
 * is named by a string, fixed-size identifiers go as 16-byte arrays, and raw memory goes as IntPtr
 * values that the caller owns. Calls return either a ulong, which is the same type
 * RegisterCallResult and UnregisterCallResult take as apiCall, or a TResult. Callback targets are
 * handed over only as raw addresses.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
  /// <summary>
  /// Holds no state. Every member is a constant, a struct layout or a static method, so nothing
  /// here ever needs an instance.
  /// </summary>
  internal class NativeInterop
  {
    /// <summary>
    /// The library name has no file extension, so the runtime's library probing may add the
    /// platform's own prefix and suffix when it resolves the name. It must stay a const because
    /// attribute arguments need compile-time constants. Every DllImport below reads this value and
    /// none sets EntryPoint, so each C# method name is also the exported symbol the runtime looks
    /// up. Renaming a method here changes which native function it binds to. A wrong name only
    /// shows up as an exception on the first call, not at compile time.
    /// </summary>
    internal const string TachyonDLL = "tachyon_api";
    /// <summary>
    /// Sequential layout with Pack = 8 places fields in declared order at natural alignment, capped
    /// at eight bytes. The order and types must therefore match the native record exactly: adding,
    /// removing or reordering a field shifts every later offset the native side reads. The IntPtr
    /// fields are passed as bare addresses, and the marshaler neither allocates nor frees what they
    /// point to. Whoever fills them owns that memory and must keep it valid, and pinned if it is
    /// managed, until UploadStorage returns.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct StorageUploadInfo_Internal_t
    {
      public uint size;
      public Storage.StorageType type;
      public IntPtr matchId;
      public IntPtr name;
      public Storage.OnExistsOption onExists;
      /// <summary>
      /// bufferLength is needed because buffer is a raw address with no length of its own. For a
      /// 4096-byte block at buffer, bufferLength is 4096.
      /// </summary>
      public uint bufferLength;
      public IntPtr buffer;
      public IntPtr file;
      /// <summary>
      /// I1 marshals the flag as a single byte, 0 or 1. Without it, a bool field defaults to a
      /// four-byte value, and the struct's size would no longer match the record the native side
      /// expects.
      /// </summary>
      [MarshalAs(UnmanagedType.I1)]
      public bool deleteOnUpload;
    }

    /// <summary>
    /// Mirrors a native record passed by reference to DownloadStorage. The same layout rules as the
    /// upload record apply, and its four IntPtr fields are likewise raw addresses that the caller
    /// allocates and keeps alive across the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct StorageDownloadInfo_Internal_t
    {
      public uint size;
      public IntPtr matchId;
      public IntPtr personaId;
      public IntPtr storageId;
      public IntPtr name;
      public Storage.StorageType type;
      /// <summary>
      /// A one-byte flag for the same reason as deleteOnUpload. Switching to the default four-byte
      /// bool would change the struct size the native side reads.
      /// </summary>
      [MarshalAs(UnmanagedType.I1)]
      public bool returnStorageInMemory;
    }

    /// <summary>
    /// Passed by reference to ListStorageContents. Worked layout on a 64-bit process: size occupies
    /// bytes 0 to 3, then four padding bytes follow because matchId needs eight-byte alignment, so
    /// matchId, personaId and name sit at offsets 8, 16 and 24. On a 32-bit process the same
    /// pointers sit at 4, 8 and 12. On 64-bit, the two ulong time fields also start on eight-byte
    /// boundaries after type.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct StorageFilters_Internal_t
    {
      public uint size;
      public IntPtr matchId;
      public IntPtr personaId;
      public IntPtr name;
      public Storage.StorageType type;
      public ulong startTimeLocal;
      public ulong endTimeLocal;
      public uint offset;
      public uint count;
    }

    /// <summary>
    /// There are two startup variants that share the product id, company, game and config file
    /// arguments. This one carries the version as a single string, while InitializeEx splits it
    /// into four ints plus a suffix string. Each string argument goes through the custom marshaler
    /// named in MarshalType, which the runtime finds by that text. Renaming or moving that class
    /// therefore breaks these calls at run time, not at compile time.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult Initialize(uint tachyon_product_id, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string company, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string game, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string version, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string configFile);
    /// <summary>
    /// Version parts travel as four separate 32-bit ints. For version 1.4.2 build 17 with suffix
    /// "beta", the call passes 1, 4, 2, 17 and "beta".
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult InitializeEx(uint tachyon_product_id, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string company, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string game, int version_major, int version_minor, int version_revision, int version_build, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string version_suffix, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string configFile);
    /// <summary>
    /// Shutdown and RunCallbacks are both void, so any failure inside them cannot come back as a
    /// return value.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void Shutdown();
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetCachePath([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string path);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void RunCallbacks();
    /// <summary>
    /// Unlike SetCachePath, which returns TResult, this returns a ulong of the type
    /// RegisterCallResult accepts as apiCall.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong SetCompatibilityVersion([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string version);

    /// <summary>
    /// ticket is a plain byte array with no size hint, so the native side receives only the address
    /// of its first element. size is the only length it sees and must not exceed ticket.Length; a
    /// 240-byte ticket is passed with size 240. GalaxyAuthenticate follows the same rule.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong SteamAuthenticate(ulong steamId, Byte[] ticket, uint size);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GalaxyAuthenticate(ulong galaxyId, Byte[] ticket, uint size);
    /// <summary>
    /// The cached variants take only the platform id and no ticket bytes.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong TryCachedSteamAuthenticate(ulong steamId);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong TryCachedGalaxyAuthenticate(ulong galaxyId);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMyProfile();

    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMyPersona();
    /// <summary>
    /// SizeConst = 16 describes a 16-byte buffer. A byte array is pinned and passed by address with
    /// no length check, so callers must pass at least 16 bytes, such as the array from
    /// Guid.ToByteArray. The same precondition holds for every 16-byte array parameter below.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetPersona([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong FindPersonaForSteamId(ulong steamId);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong FindPersonaForGalaxyId(ulong galaxyId);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetSteamProfileValidation(ulong steamId);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetGalaxyProfileValidation(ulong galaxyId);

    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong SetProfileEmail([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string email);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong SendValidationGiftEmail();
    /// <summary>
    /// This array has no [In] attribute, unlike the 16-byte parameters around it. A byte array is
    /// still pinned and passed by address, so any bytes the native side writes land in the caller's
    /// array. The caller must supply a 16-byte array before calling.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetPersonaId([MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid);

    /// <summary>
    /// pCallback is a raw address, and nothing in these declarations keeps what it points at alive.
    /// Its owner must hold that target until the matching unregister call. Call results are removed
    /// by both pointer and apiCall, while plain callbacks are removed by callbackId alone.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void RegisterCallResult(System.IntPtr pCallback, ulong apiCall);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void UnregisterCallResult(System.IntPtr pCallback, ulong apiCall);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void RegisterCallback(System.IntPtr pCallback, uint callbackId);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void UnregisterCallback(uint callbackId);

    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult RequestAlerts([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string language);

    /// <summary>
    /// report receives a native address through out and is not converted to a managed object here,
    /// so any reading of it happens elsewhere. AddAttachmentReference and RemoveAttachmentReference
    /// take a uint handle of the same type as attachmentHandle.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetMatchAttachment(uint attachmentHandle, out IntPtr report, uint version);

    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddAttachmentReference(uint handle);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult RemoveAttachmentReference(uint handle);

    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetTachyonServerIdentity();
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetLogCallbackLevel(LogLevel level);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern void SuppressEmailUI();
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddFilter([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string value);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddParameter([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string value);
    /// <summary>
    /// As with the ticket arrays, data goes as the address of its first element. size is the only
    /// length the native side sees, so it must not exceed data.Length.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddMatchData([MarshalAs(UnmanagedType.LPArray)] byte[] data, uint size);
    /// <summary>
    /// RequestMatch and GetMatchmakerStatistics take the same five parameters in the same order.
    /// The first returns TResult and the second returns a ulong of the type RegisterCallResult
    /// takes.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult RequestMatch([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] league, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, uint teamCount, uint playersPerTeam);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMatchmakerStatistics([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] league, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, uint teamCount, uint playersPerTeam);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult HostMatch([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string token);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AcceptMatch();
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult CancelMatchRequest();
    /// <summary>
    /// hostPort is a ushort, so ports span 0 to 65535. hostIp travels as one 32-bit uint.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetMatchConnectionInformation(ulong providerId, uint hostIp, ushort hostPort);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetToken([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string token);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetMatchIdentification([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string type, [In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetStatus(MatchStatus status);
    /// <summary>
    /// I1 sends ranked as a single byte, 0 or 1, instead of the default four-byte form.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetMatchRanked([MarshalAs(UnmanagedType.I1)] bool ranked);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddAttributeString([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string value);
    /// <summary>
    /// Integer and floating attributes pass as a 64-bit long and a double, so values held in int or
    /// float widen to them without loss.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddAttributeInt([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, long value);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddAttributeFloat([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, double value);
    /// <summary>
    /// Each per-player setter puts a 16-byte personaId before the remaining arguments, following
    /// the same array and string rules as the match-level setters.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetPlayerStatus([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, PlayerStatus status);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddPlayerAttributeString([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string value);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddPlayerAttributeInt([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, long value);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult AddPlayerAttributeFloat([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, double value);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong Transmit();

    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMatchDetail([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetLastMatchDetail([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] persona, [In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] ladder);
    /// <summary>
    /// count is passed by ref, so the native side reads the caller's value and can write a new one
    /// back. The int and float getters hand back values through out as an address.
    /// GetAttributesString instead takes values as an address the caller supplies.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetAttributesInt(uint attachmentHandle, IntPtr keys, out IntPtr values, ref uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetAttributesFloat(uint attachmentHandle, IntPtr keys, out IntPtr values, ref uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetAttributesString(uint attachmentHandle, IntPtr keys, IntPtr values, ref uint count);
    /// <summary>
    /// The player-level getters insert an index after the attachment handle; otherwise their
    /// parameters mirror the match-level getters above.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetMatchPlayerAttachment(uint attachmentHandle, uint index, out IntPtr report, uint version);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetPlayerAttributesInt(uint attachmentHandle, uint index, IntPtr keys, out IntPtr values, ref uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetPlayerAttributesFloat(uint attachmentHandle, uint index, IntPtr keys, out IntPtr values, ref uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetPlayerAttributesString(uint attachmentHandle, uint index, IntPtr keys, IntPtr values, ref uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetActiveMatchList(uint minPlayers, uint maxPlayers, uint offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetActiveMatchSummary();
    /// <summary>
    /// Returns TResult, unlike the match detail and active-match requests nearby, which return
    /// ulong. context is a signed 64-bit value.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult GetMatchList([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, [In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] ladderId, long context, uint offset, uint count);

    /// <summary>
    /// Leaderboard page requests take a signed int offset and an unsigned count, so a negative
    /// offset reaches the native side unchanged while count cannot go below zero. The season forms
    /// take a 16-byte seasonId, and the matching Current forms take a gameType string in its place.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetLeaderboardPage([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetCurrentLeaderboardPage([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMyLeaderboardPage([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMyCurrentLeaderboardPage([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetFriendLeaderboardPage([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetCurrentFriendLeaderboardPage([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMyFriendLeaderboardPage([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMyCurrentFriendLeaderboardPage([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);
    /// <summary>
    /// The persona pages add a 16-byte personaId after the leaderboard type.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetPersonaLeaderboardPage([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, [In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetCurrentPersonaLeaderboardPage([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, [In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, int offset, uint count);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SetAvatarSize(Leaderboard.AvatarSize size);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetMyMatchResultRanking([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] matchId);
    /// <summary>
    /// The List calls take an offset but no count, unlike the page requests above.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong ListLeagues(uint offset);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong ListSeasons([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] leagueId, uint offset);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong ListLeaderboards([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, uint offset);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong ListActiveLeaderboards([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] leagueId, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, uint offset);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetInitialScore([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType);

    // Server
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong RegisterServer([MarshalAs(UnmanagedType.I1)] bool localAgent);
    /// <summary>
    /// UnregisterServer returns TResult. RegisterServer above returns a ulong and sends localAgent
    /// as a one-byte bool because of I1.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult UnregisterServer();
    /// <summary>
    /// matches is a raw address and matchCount is the number of records there. The caller lays out
    /// that block and keeps it valid until the call returns.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult SendHeartbeat(System.IntPtr matches, uint matchCount);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult ReportMatchComplete([In(), MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string reason);
    /// <summary>
    /// level and keyword are passed by value ahead of the message, which goes through the same
    /// custom string marshaler as the other string parameters.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern TResult LogServerMessage(Server.MessageLevel level, Server.MessageKeyword keyword, [In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string message);

    // Storage
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetAgentsAvailable();
    /// <summary>
    /// Each storage call passes the caller's record by ref, so the native side receives its
    /// address. The IntPtr fields inside the record still point at memory the caller owns.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong UploadStorage(ref StorageUploadInfo_Internal_t info);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong DownloadStorage(ref StorageDownloadInfo_Internal_t info);
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong ListStorageContents(ref StorageFilters_Internal_t filters);

    /// <summary>
    /// Takes one key through the custom string marshaler and returns a ulong of the type
    /// RegisterCallResult takes.
    /// </summary>
    [DllImport(NativeInterop.TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong GetGameProperty([In(), MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key);

    public static void TestIfPlatformSupported()
    {
    }

  }
}
