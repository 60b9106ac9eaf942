/* Stand-in for the Windows calls with which 010's ProcessInspector.GetParentProcessId finds the
   program that started a process: KERNEL32's OpenProcess and CloseHandle, and NTDLL's
   NtQueryInformationProcess (ProcessBasicInformation). Here a process handle is the process id,
   and the parent is the one /proc/<pid>/stat names. App.ModuleCore.dll.config maps the calls here. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

#define STATUS_SUCCESS 0
#define STATUS_INVALID_INFO_CLASS ((int32_t)0xC0000003)
#define STATUS_INFO_LENGTH_MISMATCH ((int32_t)0xC0000004)
#define STATUS_INVALID_HANDLE ((int32_t)0xC0000008)

/* PROCESS_BASIC_INFORMATION as ProcessInspector.NativeMethods.ProcessBasicInfo lays it out. */
struct process_basic_info {
    int32_t exit_status;
    intptr_t peb_base_address;
    intptr_t affinity_mask;
    int32_t base_priority;
    intptr_t unique_process_id;
    intptr_t inherited_from_process_id;
};

/* Reads the parent id of a process; -1 when the process does not exist. The command name in
   parentheses may hold spaces and parentheses, so the fields are read after its last ')'. */
static int parent_of(int pid)
{
    char path[64], line[1024];
    int ppid = -1;
    snprintf(path, sizeof path, "/proc/%d/stat", pid);
    FILE *f = fopen(path, "r");
    if (f == NULL)
        return -1;
    if (fgets(line, sizeof line, f) != NULL) {
        char *end = strrchr(line, ')');
        char state;
        if (end == NULL || sscanf(end + 1, " %c %d", &state, &ppid) != 2)
            ppid = -1;
    }
    fclose(f);
    return ppid;
}

/* The handle of a running process is its id; NULL when there is no such process. */
EXPORT intptr_t OpenProcess(int32_t desired_access, int32_t inherit_handle, int32_t process_id)
{
    (void)desired_access;
    (void)inherit_handle;
    return process_id > 0 && parent_of(process_id) >= 0 ? process_id : 0;
}

EXPORT int32_t CloseHandle(intptr_t handle)
{
    return handle != 0;
}

EXPORT int32_t NtQueryInformationProcess(intptr_t handle, int32_t info_class, struct process_basic_info *info, int32_t length, int32_t *return_length)
{
    if (info_class != 0)
        return STATUS_INVALID_INFO_CLASS;
    if (length < (int32_t)sizeof *info)
        return STATUS_INFO_LENGTH_MISMATCH;
    int ppid = parent_of((int)handle);
    if (ppid < 0)
        return STATUS_INVALID_HANDLE;
    memset(info, 0, sizeof *info);
    info->unique_process_id = handle;
    info->inherited_from_process_id = ppid;
    if (return_length != NULL)
        *return_length = sizeof *info;
    return STATUS_SUCCESS;
}
