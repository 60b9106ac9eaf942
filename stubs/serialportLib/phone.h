/*
 * Stand-in for the product's own native serialportLib.dll and for the phone behind it:
 * declarations shared by the library part (serialportLib.c) and the simulated GSM phone
 * (phone.c for AT commands, sms.c for SMS PDUs, obex.c for OBEX and the IrMC phonebook,
 * syncat.c for the object categories of the sync AT commands).
 * Nothing here is real hardware: the phone lives in the memory of the process that loads the
 * library, and its first contents come from standin-phone.txt (see load.c).
 */
#ifndef STANDIN_PHONE_H
#define STANDIN_PHONE_H

#include <stddef.h>
#include <stdint.h>
#include <time.h>

#define MAX_PHONES       4
#define MAX_PORTS        6
#define MAX_CALLS        7
#define SMS_PDU_MAX      200
#define PB_NUMBER_LEN    40
#define PB_NAME_LEN      60
#define CAL_TITLE_LEN    30

/* DeviceCatalog.TransportKind, ProtocolKind and PortCapabilities values */
enum { TRANSPORT_SERIAL = 1, TRANSPORT_USB = 2, TRANSPORT_RAW = 8, TRANSPORT_BTSOCKET = 9 };
enum { PROTOCOL_AT = 1, PROTOCOL_OBEX = 2 };
enum { CAPS_RAS = 1, CAPS_OBEX = 2, CAPS_ATCMDS = 4 };

/* SIM states, in the words AT+CPIN? answers with */
enum { SIM_READY = 0, SIM_PIN = 1, SIM_PUK = 2, SIM_BLOCKED = 3 };

/* Modes of one open connection */
enum { MODE_AT = 0, MODE_SMS_INPUT = 1, MODE_OBEX = 2, MODE_APP = 3, MODE_SYNC_DATA = 4 };

/* Character sets of AT+CSCS */
enum { CS_GSM = 0, CS_IRA = 1, CS_UCS2 = 2, CS_UTF8 = 3, CS_8859 = 4 };

typedef struct buffer
{
	unsigned char *data;
	size_t len;
	size_t cap;
} buffer;

void buf_put(buffer *b, const void *data, size_t len);
void buf_puts(buffer *b, const char *text);
void buf_printf(buffer *b, const char *format, ...);
void buf_byte(buffer *b, unsigned char c);
void buf_consume(buffer *b, size_t len);
void buf_free(buffer *b);

/* AT settings of one port; like a modem's, they last until the end of the run */
typedef struct at_state
{
	int echo;
	int quiet;
	int verbose;
	int cmee;
	int cmgf;
	int charset;
	int cpbs;           /* 0 = SM, 1 = ME */
	int cpms[3];        /* read/delete, write/send, receive: 0 = SM, 1 = ME */
	int creg;
} at_state;

typedef struct port_def
{
	int id;             /* DeviceCatalog port id: 1..299 = \\.\COMn, 601..727 = raw port */
	int transport;
	int protocol;
	int caps;
	char path[128];     /* name a raw port is opened by */
	at_state at;
	int lock_kind;      /* Port.LockNone, LockExclusive, LockShared */
	int lock_count;
	int owner_pid;
	char owner_name[64];
	int open_count;
} port_def;

typedef struct pb_entry
{
	int used;
	char number[PB_NUMBER_LEN + 1];
	int type;
	char name[PB_NAME_LEN * 4 + 1];   /* UTF-8 */
	int luid;                         /* IrMC id of a phone-memory entry */
	char *vcard;                      /* vCard as put over OBEX, or NULL */
} pb_entry;

typedef struct pb_memory
{
	char name[3];
	int size;
	pb_entry *entries;
} pb_memory;

typedef struct sms_slot
{
	int used;
	int stat;           /* 0 REC UNREAD, 1 REC READ, 2 STO UNSENT, 3 STO SENT */
	unsigned char pdu[SMS_PDU_MAX];   /* SMSC address + TPDU, as a SIM keeps it */
	int pdu_len;
} sms_slot;

typedef struct sms_memory
{
	char name[3];
	int size;
	sms_slot *slots;
} sms_memory;

typedef struct call
{
	int used;
	int dir;            /* 0 outgoing, 1 incoming */
	int stat;           /* +CLCC: 0 active, 1 held, 4 incoming, 5 waiting */
	char number[PB_NUMBER_LEN + 1];
	int type;
} call;

/* An organiser entry (AT+MDBR / AT+MDBW): times and dates as the commands write them */
typedef struct cal_entry
{
	int used;
	char title[CAL_TITLE_LEN * 4 + 1];  /* UTF-8 */
	int timed;
	int alarm;
	char start_time[6];     /* HH:mm */
	char start_date[11];    /* MM-dd-yyyy */
	int duration;           /* minutes */
	char alarm_time[6];
	char alarm_date[11];
	int repeat;             /* 0 none, 1 daily, 2 weekly, 3 monthly, 4 monthly by day, 5-6 yearly */
} cal_entry;

typedef struct forwarding
{
	int registered;
	int active;
	char number[PB_NUMBER_LEN + 1];
	int type;
	int time;
} forwarding;

typedef struct change
{
	int cc;
	char kind;          /* 'M' added or modified, 'H' deleted */
	int luid;
} change;

typedef struct obex_file
{
	char *path;         /* absolute, "/" separated, without a trailing "/" ("" is the root) */
	int is_dir;
	unsigned char *data;
	size_t len;
	time_t mtime;
	struct obex_file *next;
} obex_file;

/* An object of a sync category (syncat.c): an MMS, or a vCalendar event or to-do */
typedef struct sync_object
{
	char id[21];            /* 20 digits: ten bytes in the changes list of AT+KPSA */
	int number;
	char category[12];
	char content[8];        /* "MMS" or "VCAL" */
	char folder[8];         /* MMS: INBOX, DRAFT, OUTBOX, SENTBOX; "" otherwise */
	unsigned char *data;
	size_t len;
	struct sync_object *next;
} sync_object;

/* A sync category: its size and its changes since the host's last anchor (AT+KPSC) */
typedef struct sync_category
{
	char name[12];
	int max;
	unsigned char anchor[10];
	unsigned char *changes;  /* 11 bytes a change: 1 new, 2 removed, 3 updated, then the id */
	int change_count;
} sync_category;

#define MAX_SYNC_CATEGORIES 4

typedef struct phone
{
	char manufacturer[64];
	char model[64];
	char revision[64];
	long long imei;
	char imsi[20];
	char msisdn[PB_NUMBER_LEN + 1];
	unsigned char mac[6];

	port_def ports[MAX_PORTS];
	int port_count;

	char pin[9];
	char puk[9];
	char pin2[9];
	char puk2[9];
	int pin_enabled;
	int sim_state;
	int pin_tries;
	int puk_tries;
	int pin2_tries;
	int puk2_tries;

	char operator_name[32];
	char operator_numeric[8];
	int cops_mode;
	int cops_format;
	int rssi;
	int ber;
	int bcs;
	int battery;
	long clock_offset;  /* seconds added to the host clock */
	int time_zone;      /* quarters of an hour */

	char smsc[PB_NUMBER_LEN + 1];
	int smsc_type;
	int next_mr;

	pb_memory pb[2];    /* SM, ME */
	sms_memory sms[2];  /* SM, ME */

	call calls[MAX_CALLS];
	forwarding ccfc[6];
	int clir;
	int clvl;
	int cmut;

	cal_entry *calendar;  /* organiser slots 0..calendar_size-1 */
	int calendar_size;
	int calendar_locked;  /* AT+MDBL=1: the phone's own organiser keeps off the entries */

	int cc;             /* IrMC change counter of the phone memory */
	change *changes;
	int change_count;
	int change_cap;
	int next_luid;

	obex_file *files;

	sync_category sync_categories[MAX_SYNC_CATEGORIES];  /* none: no sync AT commands */
	int sync_category_count;
	sync_object *sync_objects;
	int sync_next_number;
} phone;

struct obex_state;
struct app_state;

/* One open connection from the host to a port of a phone */
typedef struct session
{
	phone *ph;
	port_def *port;
	int mode;
	int obex_from_at;   /* OBEX entered with AT+CPROT: back to AT mode after the disconnect */
	buffer in;          /* host -> phone bytes not yet used */
	buffer out;         /* phone -> host bytes not yet read */
	/* SMS entry after AT+CMGS / AT+CMGW */
	int sms_send;
	int sms_pdu_len;
	int sms_stat;
	char sms_number[PB_NUMBER_LEN + 1];
	int sms_type;
	struct obex_state *obex;
	struct app_state *app;   /* application mode (appmode.c) */
	/* object upload after AT+KPSW (syncat.c) */
	size_t sync_size;
	char sync_content[8];
	char sync_id[21];
} session;

extern phone phones[MAX_PHONES];
extern int phone_count;

/* load.c */
void phones_load(void);
void phone_log(int severity, const char *format, ...);

/* phone.c: one parsed AT command, and the results of a command */
enum { RES_OK = 0, RES_DONE = 1, RES_ERROR = 2, RES_CME = 3, RES_CMS = 4 };

#define MAX_ARGS 10

typedef struct args
{
	int count;
	char value[MAX_ARGS][512];
	int quoted[MAX_ARGS];
} args;

typedef struct command
{
	const char *name;
	char type;          /* 'x' action, 'r' read (?), 't' test (=?), 's' set (=) */
	args a;
	int error;          /* CME / CMS code for RES_CME / RES_CMS */
} command;

void reply_info(session *s, const char *format, ...);
void reply_result(session *s, int code);
void reply_error(session *s, const char *kind, int code);
void phone_input(session *s, const unsigned char *data, size_t len);
void phone_session_closed(session *s);
int phone_incoming_call(phone *ph, const char *number);
void phone_ring(session *s);
int cal_set(phone *ph, int index, const char *title, const char *date_time, int duration, int repeat);
void pb_changed(phone *ph, int luid, char kind);
int pb_set(phone *ph, pb_memory *mem, int index, const char *number, int type, const char *name);
void pb_clear(phone *ph, pb_memory *mem, int index);
int utf8_decode(const char **p);
void utf8_encode(buffer *b, int c);

/* sms.c */
int sms_deliver_pdu(phone *ph, const char *number, const char *scts, const char *text, unsigned char *pdu);
int sms_submit_pdu(phone *ph, const char *number, int type, const char *text, unsigned char *pdu);
int sms_decode(const unsigned char *pdu, int len, char *number, size_t number_size, int *type,
	char *scts, size_t scts_size, buffer *text);
int sms_tpdu_offset(const unsigned char *pdu, int len);
int gsm_from_unicode(int c, unsigned char *out);
int gsm_to_unicode(const unsigned char *in, int len, int *used);

/* obex.c */
void obex_input(session *s);
void obex_free(session *s);
void irmc_vcard(phone *ph, pb_entry *e, buffer *b);

/* syncat.c */
int sync_command(session *s, command *c);
void sync_input(session *s);
void sync_add(phone *ph, const char *category, const char *folder, const char *value);

/* appmode.c */
void app_input(session *s);
int app_at_command(session *s, const char *command);
void app_free(session *s);

#endif
