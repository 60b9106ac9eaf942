namespace ConnectionModel {
    /// <summary>
    /// Needs uint because every failure code has the high bit set. For example, 0x800C0001 is
    /// 2148270081, which is beyond the int range. PST_E_OK alone is zero.
    /// </summary>
    internal enum ProtectedStorageError : uint {
        PST_E_OK = 0,
        PST_E_FAIL = 0x800C0001,
        PST_E_PROV_DLL_NOT_FOUND = 0x800C0002,
        PST_E_INVALID_HANDLE = 0x800C0003,
        PST_E_TYPE_EXISTS = 0x800C0004,
        PST_E_TYPE_NO_EXISTS = 0x800C0005,
        PST_E_INVALID_RULESET = 0x800C0006,
        PST_E_NO_PERMISSIONS = 0x800C0007,
        PST_E_STORAGE_ERROR = 0x800C0008,
        PST_E_CALLER_NOT_VERIFIED = 0x800C0009,
        PST_E_WRONG_PASSWORD = 0x800C000A,
        PST_E_DISK_IMAGE_MISMATCH = 0x800C000B,
        PST_E_UNKNOWN_EXCEPTION = 0x800C000D,
        PST_E_BAD_FLAGS = 0x800C000E,
        PST_E_ITEM_EXISTS = 0x800C000F,
        PST_E_ITEM_NO_EXISTS = 0x800C0010,
        PST_E_SERVICE_UNAVAILABLE = 0x800C0011,
        PST_E_NOTEMPTY = 0x800C0012,
        PST_E_INVALID_STRING = 0x800C0013,
        PST_E_STATE_INVALID = 0x800C0014,
        PST_E_NOT_OPEN = 0x800C0015,
        PST_E_ALREADY_OPEN = 0x800C0016,
        PST_E_NYI = 0x800C0F00,
    }
}
