/*
 * Stand-in for the product's own native serialportLib.dll (device discovery, port locking and
 * serial, raw and Bluetooth byte I/O), built as libserialportLib.so for Mono. It keeps every
 * entry point the C# DllImports declare, with their signatures. Its devices are the stand-in
 * phones of this folder (phone.c), which live in this process: Discovery_* reports them and
 * locks their ports, SerialPort_*, RawPort_* and BTSocketPort_* carry bytes to and from them.
 * The licence-store calls that SerialPortWrapper makes on fixed handles find no open port there
 * and fail, so they always answer with a refusal.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#include "phone.h"

#if defined(__i386__)
#define WINAPI_CALL __attribute__((stdcall))
#else
#define WINAPI_CALL
#endif

#define EXPORT __attribute__((visibility("default")))

/* Windows error codes the C# side knows */
#define ERROR_FILE_NOT_FOUND     2
#define ERROR_ACCESS_DENIED      5
#define ERROR_INVALID_HANDLE     6
#define ERROR_OPERATION_ABORTED  995

#define MAX_SESSIONS 32
#define HANDLE_BASE  0x1000

/* DeviceCatalog.DeviceInfo, LayoutKind.Sequential with CharSet.Unicode */
typedef struct device_info
{
	int64_t imei;
	int64_t device_id;
	uint16_t device_path[260];
	uint16_t device_description[260];
	uint32_t port_mask;
	int16_t port_ids[16];
} device_info;

typedef void (WINAPI_CALL *log_callback)(int severity, const uint16_t *text);

typedef struct open_port
{
	int handle;
	session s;
	int delay;
	int abort_generation;
	int closed;
	int waiters;
	pthread_cond_t readable;
} open_port;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static open_port *open_ports[MAX_SESSIONS];
static int next_handle = HANDLE_BASE;
static int started;
static int suspended;
static int version;
static log_callback log_proc;

/* ------------------------------------------------------------------------------------------ */
/* Helpers */

static void ensure_loaded(void)
{
	static int loaded;
	if (!loaded)
	{
		loaded = 1;
		phones_load();
	}
}

static void copy_wide(uint16_t *dst, int size, const char *src)
{
	int i = 0;
	const char *p = src;
	while (*p && i < size - 1)
	{
		int c = utf8_decode(&p);
		dst[i++] = (uint16_t)(c > 0xFFFF ? '?' : c);
	}
	dst[i] = 0;
}

static void wide_to_utf8(const uint16_t *src, char *dst, size_t size)
{
	buffer b = { 0 };
	if (src != NULL)
	{
		for (; *src; src++)
			utf8_encode(&b, *src);
	}
	size_t n = b.len < size - 1 ? b.len : size - 1;
	if (n > 0)
		memcpy(dst, b.data, n);
	dst[n] = 0;
	buf_free(&b);
}

static port_def *find_port_by_id(int id, phone **owner)
{
	for (int i = 0; i < phone_count; i++)
	{
		for (int j = 0; j < phones[i].port_count; j++)
		{
			if (phones[i].ports[j].id == id)
			{
				if (owner != NULL)
					*owner = &phones[i];
				return &phones[i].ports[j];
			}
		}
	}
	return NULL;
}

static phone *find_phone(long long imei)
{
	for (int i = 0; i < phone_count; i++)
	{
		if (phones[i].imei == imei)
			return &phones[i];
	}
	return NULL;
}

/* "COM5", "\\.\COM5" or "\\.\COM5" with any case give 5; anything else gives 0 */
static int com_number(const char *name)
{
	const char *p = strcasestr(name, "COM");
	if (p == NULL)
		return 0;
	p += 3;
	int n = 0;
	if (*p < '0' || *p > '9')
		return 0;
	while (*p >= '0' && *p <= '9')
		n = n * 10 + (*p++ - '0');
	return *p == 0 ? n : 0;
}

static void deadline_after(struct timespec *ts, int ms)
{
	clock_gettime(CLOCK_MONOTONIC, ts);
	ts->tv_sec += ms / 1000;
	ts->tv_nsec += (long)(ms % 1000) * 1000000L;
	if (ts->tv_nsec >= 1000000000L)
	{
		ts->tv_sec++;
		ts->tv_nsec -= 1000000000L;
	}
}

/* Calls the log callback registered by SerialPortStream.SetLogger; never under the lock. */
void phone_log(int severity, const char *format, ...)
{
	log_callback proc = log_proc;
	if (proc == NULL)
		return;
	char text[512];
	va_list args;
	va_start(args, format);
	vsnprintf(text, sizeof(text), format, args);
	va_end(args);
	uint16_t wide[512];
	copy_wide(wide, 512, text);
	proc(severity, wide);
}

/* ------------------------------------------------------------------------------------------ */
/* Discovery */

EXPORT void Discovery_Start2(unsigned int configuration)
{
	pthread_mutex_lock(&lock);
	ensure_loaded();
	if (!started)
	{
		started = 1;
		version++;
	}
	pthread_mutex_unlock(&lock);
}

EXPORT void Discovery_Stop(void)
{
	pthread_mutex_lock(&lock);
	if (started)
	{
		started = 0;
		version++;
	}
	pthread_mutex_unlock(&lock);
}

EXPORT int Discovery_IsStarted(void)
{
	return started;
}

EXPORT void Discovery_Suspend(void)
{
	suspended = 1;
}

EXPORT int Discovery_Suspend2(int disable_com, int max_wait)
{
	suspended = 1;
	return 1;
}

EXPORT void Discovery_Resume(void)
{
	suspended = 0;
}

EXPORT int Discovery_Suspended(void)
{
	return suspended;
}

EXPORT void Discovery_ForceRefresh(void)
{
}

EXPORT void Discovery_PowerResume2(unsigned int configuration)
{
	Discovery_Start2(configuration);
}

EXPORT void Discovery_PowerSuspend(void)
{
	Discovery_Stop();
}

/* This process runs the discovery itself. */
EXPORT int Discovery_IsServer(void)
{
	return 1;
}

EXPORT unsigned int Discovery_GetDevicesCount(void)
{
	return started ? (unsigned int)phone_count : 0;
}

/*
 * Fills the caller's buffer with one DeviceInfo per device and returns the list version. On entry
 * ioLength holds how many records fit; on return how many were written, or -1 when they do not fit.
 */
EXPORT int Discovery_LoadChanges2(int last_version, device_info *devices, int *io_length)
{
	pthread_mutex_lock(&lock);
	int count = started ? phone_count : 0;
	if (*io_length < count)
	{
		*io_length = -1;
		pthread_mutex_unlock(&lock);
		return version;
	}
	for (int i = 0; i < count; i++)
	{
		phone *ph = &phones[i];
		device_info *d = &devices[i];
		memset(d, 0, sizeof(*d));
		d->imei = ph->imei;
		d->device_id = atoll(ph->imsi);
		copy_wide(d->device_path, 260, ph->manufacturer);
		copy_wide(d->device_description, 260, ph->model);
		d->port_mask = (uint32_t)ph->port_count;
		for (int j = 0; j < ph->port_count && j < 16; j++)
			d->port_ids[j] = (int16_t)ph->ports[j].id;
	}
	*io_length = count;
	pthread_mutex_unlock(&lock);
	return version;
}

static void put_be32(unsigned char **p, int value)
{
	(*p)[0] = (unsigned char)(value >> 24);
	(*p)[1] = (unsigned char)(value >> 16);
	(*p)[2] = (unsigned char)(value >> 8);
	(*p)[3] = (unsigned char)value;
	*p += 4;
}

static void put_wide_counted(unsigned char **p, const char *text)
{
	uint16_t wide[64];
	copy_wide(wide, 64, text);
	int n = 0;
	while (wide[n])
		n++;
	*(*p)++ = (unsigned char)n;
	for (int i = 0; i < n; i++)
	{
		*(*p)++ = (unsigned char)(wide[i] & 0xFF);
		*(*p)++ = (unsigned char)(wide[i] >> 8);
	}
	*(*p)++ = 0;
	*(*p)++ = 0;
}

/* Writes the port records DeviceCatalog.SerializedPort reads; 0 when the device is unknown. */
EXPORT int Discovery_ListDevicePorts2w(long long imei, unsigned char *out, int len)
{
	pthread_mutex_lock(&lock);
	phone *ph = started ? find_phone(imei) : NULL;
	if (ph == NULL || len < 1 + ph->port_count * 200)
	{
		pthread_mutex_unlock(&lock);
		return 0;
	}
	unsigned char *p = out;
	*p++ = (unsigned char)ph->port_count;
	for (int i = 0; i < ph->port_count; i++)
	{
		port_def *port = &ph->ports[i];
		put_be32(&p, port->id);
		put_be32(&p, 115200);
		put_be32(&p, port->transport);
		put_be32(&p, port->protocol);
		put_be32(&p, port->caps);
		memcpy(p, port->transport == TRANSPORT_BTSOCKET ? ph->mac : (const unsigned char *)"\0\0\0\0\0\0", 6);
		p += 6;
		*p++ = 0;        /* driver flags */
		*p++ = 0xFF;     /* mask of the capabilities */
		*p++ = 0;        /* Bluetooth stack */
		memset(p, 0, 14);
		p += 14;
		put_be32(&p, port->lock_kind);
		put_be32(&p, port->owner_pid);
		if (port->owner_pid != 0)
		{
			put_wide_counted(&p, port->owner_name);
			put_wide_counted(&p, "");
		}
	}
	int written = (int)(p - out);
	pthread_mutex_unlock(&lock);
	return written;
}

EXPORT void Discovery_UnlockPort(int id)
{
	pthread_mutex_lock(&lock);
	port_def *port = find_port_by_id(id, NULL);
	if (port != NULL && port->lock_count > 0 && --port->lock_count == 0)
	{
		port->lock_kind = 0;
		port->owner_pid = 0;
		port->owner_name[0] = 0;
	}
	pthread_mutex_unlock(&lock);
}

/*
 * Locks the first free port among the four candidates of the device and returns its id, or 0.
 * A port locked with multiplexing allowed can be locked again by another caller allowing it too.
 */
EXPORT int Discovery_LockPort3w(long long imei, int multiplex_allowed, const uint16_t *owner_name,
	int port1, int port2, int port3, int port4)
{
	int candidates[4] = { port1, port2, port3, port4 };
	int result = 0;
	pthread_mutex_lock(&lock);
	phone *ph = started ? find_phone(imei) : NULL;
	for (int i = 0; ph != NULL && i < 4 && result == 0; i++)
	{
		phone *owner;
		port_def *port = candidates[i] != 0 ? find_port_by_id(candidates[i], &owner) : NULL;
		if (port == NULL || owner != ph)
			continue;
		if (port->lock_kind == 0)
		{
			port->lock_kind = multiplex_allowed ? 2 : 1;
			port->lock_count = 1;
			port->owner_pid = (int)getpid();
			wide_to_utf8(owner_name, port->owner_name, sizeof(port->owner_name));
			result = port->id;
		}
		else if (port->lock_kind == 2 && multiplex_allowed)
		{
			port->lock_count++;
			result = port->id;
		}
	}
	pthread_mutex_unlock(&lock);
	return result;
}

EXPORT int Discovery_PortExists(int id)
{
	pthread_mutex_lock(&lock);
	int exists = started && find_port_by_id(id, NULL) != NULL;
	pthread_mutex_unlock(&lock);
	return exists;
}

/* Transport of the Bluetooth port with this address, or 0 */
EXPORT int Discovery_GetTypePortByMac(const unsigned char *address)
{
	int result = 0;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < phone_count && result == 0; i++)
	{
		for (int j = 0; j < phones[i].port_count; j++)
		{
			if (phones[i].ports[j].transport == TRANSPORT_BTSOCKET && memcmp(phones[i].mac, address, 6) == 0)
				result = TRANSPORT_BTSOCKET;
		}
	}
	pthread_mutex_unlock(&lock);
	return result;
}

EXPORT int Discovery_SetPortCaps(int id, int caps)
{
	pthread_mutex_lock(&lock);
	port_def *port = find_port_by_id(id, NULL);
	int result = 0;
	if (port != NULL)
	{
		port->caps = caps;
		result = caps;
	}
	pthread_mutex_unlock(&lock);
	return result;
}

EXPORT int Discovery_GetDevicePathw(int id, uint16_t *out, int len)
{
	pthread_mutex_lock(&lock);
	phone *ph;
	port_def *port = find_port_by_id(id, &ph);
	if (port != NULL && len > 0)
	{
		char path[160];
		snprintf(path, sizeof(path), "\\\\?\\standin#%lld#port%d", ph->imei, id);
		copy_wide(out, len, path);
	}
	pthread_mutex_unlock(&lock);
	return port != NULL;
}

EXPORT int Discovery_GetDeviceDesc(int id, uint16_t *out, int len)
{
	pthread_mutex_lock(&lock);
	phone *ph;
	port_def *port = find_port_by_id(id, &ph);
	if (port != NULL && len > 0)
	{
		char desc[160];
		snprintf(desc, sizeof(desc), "%s %s %s", ph->manufacturer, ph->model,
			port->protocol == PROTOCOL_AT ? "Modem" : "OBEX");
		copy_wide(out, len, desc);
	}
	pthread_mutex_unlock(&lock);
	return port != NULL;
}

/* For raw ports the name they are opened by */
EXPORT int Discovery_GetDriveLetter(int id, uint16_t *out, int len)
{
	pthread_mutex_lock(&lock);
	port_def *port = find_port_by_id(id, NULL);
	if (port != NULL && len > 0)
		copy_wide(out, len, port->path);
	pthread_mutex_unlock(&lock);
	return port != NULL;
}

/* ------------------------------------------------------------------------------------------ */
/* Byte I/O shared by the serial, raw and Bluetooth ports */

static open_port *find_open(int handle)
{
	for (int i = 0; i < MAX_SESSIONS; i++)
	{
		if (open_ports[i] != NULL && open_ports[i]->handle == handle)
			return open_ports[i];
	}
	return NULL;
}

/* Opens a connection to the port; returns its handle, or 0 with a Windows error code. */
static int open_session(phone *ph, port_def *port, int *error)
{
	if (ph == NULL || port == NULL || !started)
	{
		*error = ERROR_FILE_NOT_FOUND;
		return 0;
	}
	if (port->open_count > 0)
	{
		*error = ERROR_ACCESS_DENIED;
		return 0;
	}
	for (int i = 0; i < MAX_SESSIONS; i++)
	{
		if (open_ports[i] == NULL)
		{
			open_port *o = calloc(1, sizeof(open_port));
			pthread_condattr_t attr;
			pthread_condattr_init(&attr);
			pthread_condattr_setclock(&attr, CLOCK_MONOTONIC);
			pthread_cond_init(&o->readable, &attr);
			pthread_condattr_destroy(&attr);
			o->handle = next_handle++;
			o->s.ph = ph;
			o->s.port = port;
			o->s.mode = port->protocol == PROTOCOL_OBEX ? MODE_OBEX : MODE_AT;
			port->open_count++;
			open_ports[i] = o;
			*error = 0;
			return o->handle;
		}
	}
	*error = ERROR_ACCESS_DENIED;
	return 0;
}

static void close_session(int handle)
{
	pthread_mutex_lock(&lock);
	for (int i = 0; i < MAX_SESSIONS; i++)
	{
		open_port *o = open_ports[i];
		if (o != NULL && o->handle == handle)
		{
			open_ports[i] = NULL;
			o->s.port->open_count--;
			phone_session_closed(&o->s);
			o->closed = 1;
			pthread_cond_broadcast(&o->readable);
			/* a read still waiting on the port returns before the port is freed */
			while (o->waiters > 0)
			{
				pthread_mutex_unlock(&lock);
				usleep(500);
				pthread_mutex_lock(&lock);
			}
			pthread_mutex_unlock(&lock);
			buf_free(&o->s.in);
			buf_free(&o->s.out);
			pthread_cond_destroy(&o->readable);
			free(o);
			phone_log(3, "Port %d closed", handle);
			return;
		}
	}
	pthread_mutex_unlock(&lock);
}

static void abort_session(int handle)
{
	pthread_mutex_lock(&lock);
	open_port *o = find_open(handle);
	if (o != NULL)
	{
		o->abort_generation++;
		pthread_cond_broadcast(&o->readable);
	}
	pthread_mutex_unlock(&lock);
}

/*
 * Waits up to the timeout for the first byte, then returns what the phone has sent, at most len
 * bytes. The phone answers inside the write that asks, so a reply is whole once it starts.
 */
static int read_session(int handle, unsigned char *buffer, int pos, int len, int *read_size, int timeout)
{
	*read_size = 0;
	pthread_mutex_lock(&lock);
	open_port *o = find_open(handle);
	if (o == NULL)
	{
		pthread_mutex_unlock(&lock);
		return ERROR_INVALID_HANDLE;
	}
	int generation = o->abort_generation;
	struct timespec deadline;
	deadline_after(&deadline, timeout > 0 ? timeout : 0);
	while (o->s.out.len == 0 && timeout > 0)
	{
		o->waiters++;
		int rc = pthread_cond_timedwait(&o->readable, &lock, &deadline);
		o->waiters--;
		if (o->closed || o->abort_generation != generation)
		{
			pthread_mutex_unlock(&lock);
			return ERROR_OPERATION_ABORTED;
		}
		if (rc == ETIMEDOUT)
			break;
	}
	int n = (int)o->s.out.len < len ? (int)o->s.out.len : len;
	if (n > 0)
	{
		memcpy(buffer + pos, o->s.out.data, (size_t)n);
		buf_consume(&o->s.out, (size_t)n);
	}
	*read_size = n;
	pthread_mutex_unlock(&lock);
	return 0;
}

static int write_session(int handle, const unsigned char *buffer, int pos, int len)
{
	pthread_mutex_lock(&lock);
	open_port *o = find_open(handle);
	if (o == NULL)
	{
		pthread_mutex_unlock(&lock);
		return ERROR_INVALID_HANDLE;
	}
	phone_input(&o->s, buffer + pos, (size_t)len);
	if (o->s.out.len > 0)
		pthread_cond_broadcast(&o->readable);
	pthread_mutex_unlock(&lock);
	return 0;
}

static void set_delay(int handle, int delay)
{
	pthread_mutex_lock(&lock);
	open_port *o = find_open(handle);
	if (o != NULL)
		o->delay = delay;
	pthread_mutex_unlock(&lock);
}

/* ------------------------------------------------------------------------------------------ */
/* SerialPort_* */

EXPORT int SerialPort_Open2(const uint16_t *name, int speed, int mode, int *error)
{
	char text[260];
	wide_to_utf8(name, text, sizeof(text));
	pthread_mutex_lock(&lock);
	ensure_loaded();
	int n = com_number(text);
	phone *ph = NULL;
	port_def *port = n > 0 ? find_port_by_id(n, &ph) : NULL;
	int handle = open_session(ph, port, error);
	pthread_mutex_unlock(&lock);
	phone_log(3, "SerialPort_Open2(%s) = %d, error %d", text, handle, *error);
	return handle;
}

EXPORT void SerialPort_AbortIO(int handle)
{
	abort_session(handle);
}

EXPORT void SerialPort_Close(int handle)
{
	close_session(handle);
}

EXPORT int SerialPort_SetFlowCtrl(int handle, int mode, int input, int output)
{
	pthread_mutex_lock(&lock);
	int rc = find_open(handle) != NULL ? 0 : ERROR_INVALID_HANDLE;
	pthread_mutex_unlock(&lock);
	return rc;
}

/* Dropping DTR ends an OBEX session entered from AT mode, as a modem with AT&D2 does. */
EXPORT int SerialPort_DropDtr(int handle, unsigned int duration)
{
	pthread_mutex_lock(&lock);
	open_port *o = find_open(handle);
	if (o != NULL && o->s.obex_from_at)
	{
		obex_free(&o->s);
		o->s.mode = MODE_AT;
		o->s.obex_from_at = 0;
	}
	pthread_mutex_unlock(&lock);
	return o != NULL ? 0 : ERROR_INVALID_HANDLE;
}

EXPORT int SerialPort_Read(int handle, unsigned char *buffer, int pos, int len, int *read_size, int timeout)
{
	return read_session(handle, buffer, pos, len, read_size, timeout);
}

EXPORT int SerialPort_Write(int handle, const unsigned char *buffer, int pos, int len, int timeout)
{
	return write_session(handle, buffer, pos, len);
}

EXPORT void SerialPort_SetReadWriteDelay(int handle, int delay)
{
	set_delay(handle, delay);
}

EXPORT void SerialPort_SetOutputBufferSize(int handle, int size)
{
}

/* ------------------------------------------------------------------------------------------ */
/* RawPort_* : raw OBEX ports, opened by the name Discovery_GetDriveLetter gives */

EXPORT int RawPort_Open2(const uint16_t *name, int *error)
{
	char text[260];
	wide_to_utf8(name, text, sizeof(text));
	pthread_mutex_lock(&lock);
	ensure_loaded();
	phone *ph = NULL;
	port_def *port = NULL;
	for (int i = 0; i < phone_count && port == NULL; i++)
	{
		for (int j = 0; j < phones[i].port_count; j++)
		{
			if (phones[i].ports[j].transport == TRANSPORT_RAW && strcmp(phones[i].ports[j].path, text) == 0)
			{
				ph = &phones[i];
				port = &phones[i].ports[j];
			}
		}
	}
	int handle = open_session(ph, port, error);
	pthread_mutex_unlock(&lock);
	return handle;
}

/* The stand-in phones have no Qualcomm NDIS interface. */
EXPORT int RawPortQualcommNdis_Open(const uint16_t *name, int service_type, int *error)
{
	*error = ERROR_FILE_NOT_FOUND;
	return 0;
}

EXPORT void RawPort_AbortIO(int handle)
{
	abort_session(handle);
}

EXPORT void RawPort_Close(int handle)
{
	close_session(handle);
}

EXPORT int RawPort_Read(int handle, unsigned char *buffer, int pos, int len, int *read_size, int timeout)
{
	return read_session(handle, buffer, pos, len, read_size, timeout);
}

EXPORT int RawPort_Write(int handle, const unsigned char *buffer, int pos, int len, int timeout)
{
	return write_session(handle, buffer, pos, len);
}

EXPORT void RawPort_SetReadWriteDelay(int handle, int delay)
{
	set_delay(handle, delay);
}

/* ------------------------------------------------------------------------------------------ */
/* BTSocketPort_* : the OBEX service of a phone's Bluetooth port, found by its address */

EXPORT int BTSocketPort_Open2(const unsigned char *address, int stack_type, unsigned char obex_ftp_service,
	int address_size, int *error)
{
	pthread_mutex_lock(&lock);
	ensure_loaded();
	phone *ph = NULL;
	port_def *port = NULL;
	for (int i = 0; i < phone_count && port == NULL && address_size >= 6; i++)
	{
		for (int j = 0; j < phones[i].port_count; j++)
		{
			if (phones[i].ports[j].transport == TRANSPORT_BTSOCKET && memcmp(phones[i].mac, address, 6) == 0)
			{
				ph = &phones[i];
				port = &phones[i].ports[j];
			}
		}
	}
	int handle = open_session(ph, port, error);
	pthread_mutex_unlock(&lock);
	return handle;
}

EXPORT void BTSocketPort_AbortIO(int handle)
{
	abort_session(handle);
}

EXPORT void BTSocketPort_Close(int handle)
{
	close_session(handle);
}

EXPORT int BTSocketPort_Read(int handle, unsigned char *buffer, int pos, int len, int *read_size, int timeout)
{
	return read_session(handle, buffer, pos, len, read_size, timeout);
}

EXPORT int BTSocketPort_Write(int handle, const unsigned char *buffer, int pos, int len, int timeout)
{
	return write_session(handle, buffer, pos, len);
}

EXPORT void BTSocketPort_SetReadWriteDelay(int handle, int delay)
{
	set_delay(handle, delay);
}

/* ------------------------------------------------------------------------------------------ */
/* Others */

EXPORT void SetLogCallback(int severity, void *proc)
{
	log_proc = (log_callback)proc;
}

/* CRC-32 (IEEE 802.3, reflected) of the buffer, from the given start value, final value inverted */
EXPORT unsigned int CalculateCrc32(const unsigned char *buffer, int len, unsigned int start)
{
	unsigned int crc = start;
	for (int i = 0; i < len; i++)
	{
		crc ^= buffer[i];
		for (int k = 0; k < 8; k++)
			crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
	}
	return crc ^ 0xFFFFFFFFu;
}

/* ------------------------------------------------------------------------------------------ */
/* The stand-in network (no serialportLib.dll function) */

/*
 * The network calls the stand-in phone with this IMEI from the given number, as a caller would:
 * the call comes in (+CLCC stat 4, or 5 waiting beside a call in progress) and the phone's ports
 * in AT command mode hear RING. Nothing in the product sends this; a test calls it through its
 * own DllImport. Returns 1 when the phone rings, 0 when it cannot take the call (no such phone,
 * SIM locked, no network, or a caller already coming in).
 */
EXPORT int StandinNetwork_Call(long long imei, const char *number)
{
	pthread_mutex_lock(&lock);
	ensure_loaded();
	phone *ph = find_phone(imei);
	int ringing = ph != NULL && number != NULL && phone_incoming_call(ph, number);
	for (int i = 0; ringing && i < MAX_SESSIONS; i++)
	{
		open_port *o = open_ports[i];
		if (o != NULL && o->s.ph == ph && o->s.port->protocol == PROTOCOL_AT)
		{
			phone_ring(&o->s);
			if (o->s.out.len > 0)
				pthread_cond_broadcast(&o->readable);
		}
	}
	pthread_mutex_unlock(&lock);
	phone_log(3, "StandinNetwork_Call(%lld, %s) = %d", imei, number != NULL ? number : "", ringing);
	return ringing;
}
