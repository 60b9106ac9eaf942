/*
 * Stand-in phone, sync AT side: stands in for the object store of a phone that the driver class
 * App.Core.SyncClientDriver reaches through CellBroadcast.PhoneSyncClient (010_App), the
 * AT+KPS... commands: its categories (MMS with its folders, VEVENT and VTODO vCalendar items),
 * objects read, written and deleted as raw bytes after CONNECT, the changes of a category since
 * the host's anchor, the capabilities of the calendar categories, and the sending of a stored
 * MMS by the stand-in network. Only a phone with sync_category lines in standin-phone.txt has
 * them. What is answered follows what those callers send and expect.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#include "phone.h"

/* Error codes of the sync commands, as SyncClientDriver.GetErrorText names them */
enum
{
	E_NOT_SENDABLE = 65009, E_SEND_FAILED = 65011, E_MEMORY_FULL = 65504,
	E_EMPTY = 65521, E_UNKNOWN = 65528, E_TYPE = 65525, E_FORMAT = 65524
};

/* What the calendar categories keep of an item (read by VCalendarSyncHandler.Open) */
static const char *caps_vevent =
	"BEGIN:VCALENDAR\r\nVERSION:1.0\r\nBEGIN:VEVENT\r\nSUMMARY:64\r\nLOCATION:64\r\nDTSTART\r\nDTEND\r\n"
	"AALARM\r\nRRULE\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
static const char *caps_vtodo =
	"BEGIN:VCALENDAR\r\nVERSION:1.0\r\nBEGIN:VTODO\r\nSUMMARY:64\r\nDUE\r\nPRIORITY\r\nEND:VTODO\r\n"
	"END:VCALENDAR\r\n";

static sync_category *find_category(phone *ph, const char *name)
{
	for (int i = 0; i < ph->sync_category_count; i++)
	{
		if (strcmp(ph->sync_categories[i].name, name) == 0)
			return &ph->sync_categories[i];
	}
	return NULL;
}

static sync_object *find_object(phone *ph, const char *id)
{
	for (sync_object *o = ph->sync_objects; o != NULL; o = o->next)
	{
		if (strcmp(o->id, id) == 0)
			return o;
	}
	return NULL;
}

static int count_objects(phone *ph, const char *category)
{
	int n = 0;
	for (sync_object *o = ph->sync_objects; o != NULL; o = o->next)
		n += strcmp(o->category, category) == 0;
	return n;
}

/* Two decimal or hexadecimal digits a byte, as the anchors and ids travel in AT+KPSA */
static void hex_to_bytes(const char *text, unsigned char *out, int count)
{
	memset(out, 0, (size_t)count);
	for (int i = 0; i < count * 2 && text[i]; i++)
	{
		int c = text[i];
		int v = c >= 'a' ? c - 'a' + 10 : c >= 'A' ? c - 'A' + 10 : c - '0';
		out[i / 2] |= (unsigned char)((v & 15) << (i % 2 ? 0 : 4));
	}
}

static void record_change(phone *ph, sync_object *o, int status)
{
	sync_category *cat = find_category(ph, o->category);
	cat->changes = realloc(cat->changes, (size_t)(cat->change_count + 1) * 11);
	unsigned char *c = cat->changes + cat->change_count++ * 11;
	c[0] = (unsigned char)status;
	hex_to_bytes(o->id, c + 1, 10);
}

static sync_object *new_object(phone *ph, const char *category, const char *content, const char *folder)
{
	sync_object *o = calloc(1, sizeof(sync_object));
	o->number = ++ph->sync_next_number;
	snprintf(o->id, sizeof(o->id), "%020d", o->number);
	snprintf(o->category, sizeof(o->category), "%s", category);
	snprintf(o->content, sizeof(o->content), "%s", content);
	snprintf(o->folder, sizeof(o->folder), "%s", folder);
	sync_object **tail = &ph->sync_objects;
	while (*tail != NULL)
		tail = &(*tail)->next;
	*tail = o;
	return o;
}

/* The first contents (load.c): an MMS as hexadecimal PDU bytes, a vCalendar item as text with \n */
void sync_add(phone *ph, const char *category, const char *folder, const char *value)
{
	int mms = strcmp(category, "MMS") == 0;
	if (find_category(ph, category) == NULL)
		return;
	sync_object *o = new_object(ph, category, mms ? "MMS" : "VCAL", mms ? folder : "");
	buffer b = { 0 };
	if (mms)
	{
		unsigned char byte[1];
		for (size_t i = 0; value[i] && value[i + 1]; i += 2)
		{
			hex_to_bytes(value + i, byte, 1);
			buf_byte(&b, byte[0]);
		}
	}
	else
	{
		for (const char *p = value; *p; p++)
		{
			if (p[0] == '\\' && p[1] == 'n')
			{
				buf_puts(&b, "\r\n");
				p++;
			}
			else
				buf_byte(&b, (unsigned char)*p);
		}
		buf_puts(&b, "\r\n");
	}
	o->data = b.data;
	o->len = b.len;
}

/* Sends bytes after CONNECT and ends with NO CARRIER, the answer of AT+KPSR, +KPSA and +KPSCAP */
static int reply_data(session *s, const char *name, const void *data, size_t len)
{
	reply_info(s, "+%s: %zu", name, len);
	reply_result(s, 1);
	buf_put(&s->out, data, len);
	reply_result(s, 3);
	return RES_DONE;
}

static int error(command *c, int code)
{
	c->error = code;
	return RES_CME;
}

/* AT+KPSL=? lists the categories; AT+KPSL="cat",1 lists its objects, AT+KPSL="cat",2 counts them */
static int cmd_kpsl(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
	{
		char list[128] = "";
		for (int i = 0; i < ph->sync_category_count; i++)
		{
			snprintf(list + strlen(list), sizeof(list) - strlen(list), "%s\"%s\"", i ? "," : "",
				ph->sync_categories[i].name);
		}
		reply_info(s, "+KPSL: (%s)", list);
		return RES_OK;
	}
	sync_category *cat = c->type == 's' ? find_category(ph, c->a.value[0]) : NULL;
	if (cat == NULL)
		return error(c, E_TYPE);
	if (strcmp(c->a.value[1], "2") == 0)
	{
		reply_info(s, "+KPSL: %d,%d", count_objects(ph, cat->name), cat->max);
		return RES_OK;
	}
	if (strcmp(c->a.value[1], "1") != 0)
		return RES_ERROR;
	for (sync_object *o = ph->sync_objects; o != NULL; o = o->next)
	{
		if (strcmp(o->category, cat->name) != 0)
			continue;
		if (strcmp(cat->name, "MMS") == 0)
			reply_info(s, "+KPSL: \"%s\",0,%zu,\"%s\",\"%s\",\"%s\",\"\",\"\",\"\"", o->id, o->len, o->category, o->content, o->folder);
		else
			reply_info(s, "+KPSL: \"%s\",0,%zu,\"%s\",\"%s\",\"%d\",\"\",\"\"", o->id, o->len, o->category, o->content, o->number);
	}
	return RES_OK;
}

/* AT+KPSW="content","extension",size[,"id"]: CONNECT, then the host sends size bytes */
static int cmd_kpsw(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type != 's' || c->a.count < 3)
		return RES_ERROR;
	const char *content = c->a.value[0];
	if (strcmp(content, "MMS") != 0 && strcmp(content, "VCAL") != 0)
		return error(c, E_TYPE);
	int size = atoi(c->a.value[2]);
	if (size <= 0)
		return error(c, E_EMPTY);
	int update = c->a.count > 3 && c->a.value[3][0];
	sync_object *o = update ? find_object(ph, c->a.value[3]) : NULL;
	if (update && (o == NULL || strcmp(o->content, content) != 0))
		return error(c, E_UNKNOWN);
	sync_category *mms = find_category(ph, "MMS");
	if (strcmp(content, "MMS") == 0 && mms == NULL)
		return error(c, E_TYPE);
	if (o == NULL && mms != NULL && strcmp(content, "MMS") == 0 && count_objects(ph, "MMS") >= mms->max)
		return error(c, E_MEMORY_FULL);
	s->sync_size = (size_t)size;
	snprintf(s->sync_content, sizeof(s->sync_content), "%s", content);
	snprintf(s->sync_id, sizeof(s->sync_id), "%s", o != NULL ? o->id : "");
	s->mode = MODE_SYNC_DATA;
	reply_result(s, 1);
	return RES_DONE;
}

/* The bytes of AT+KPSW: once all are there, the object is stored and its id answered */
void sync_input(session *s)
{
	phone *ph = s->ph;
	if (s->in.len < s->sync_size)
		return;
	s->mode = MODE_AT;
	const unsigned char *data = s->in.data;
	size_t len = s->sync_size;
	const char *category = "MMS";
	if (strcmp(s->sync_content, "VCAL") == 0)
	{
		/* the calendar category is the item's own, BEGIN:VEVENT or BEGIN:VTODO */
		category = memmem(data, len, "BEGIN:VTODO", 11) ? "VTODO" : memmem(data, len, "BEGIN:VEVENT", 12) ? "VEVENT" : NULL;
	}
	sync_object *o = s->sync_id[0] ? find_object(ph, s->sync_id) : NULL;
	sync_category *cat = category != NULL ? find_category(ph, category) : NULL;
	if (cat == NULL || (o != NULL && strcmp(o->category, category) != 0))
		reply_error(s, "CME", E_FORMAT);
	else if (o == NULL && count_objects(ph, category) >= cat->max)
		reply_error(s, "CME", E_MEMORY_FULL);
	else
	{
		int status = o == NULL ? 1 : 3;
		if (o == NULL)
			o = new_object(ph, category, s->sync_content, cat->name[0] == 'M' ? "DRAFT" : "");
		free(o->data);
		o->data = malloc(len);
		memcpy(o->data, data, len);
		o->len = len;
		record_change(ph, o, status);
		reply_info(s, "+KPSW: \"%s\"", o->id);
		reply_result(s, 0);
	}
	buf_consume(&s->in, len);
}

/*
 * What the stand-in network makes of an MMS PDU to send: its transaction id and its number of
 * recipients, read from the WSP headers before the content type.
 */
static int mms_recipients(const unsigned char *pdu, size_t len, char *trid, size_t trid_size)
{
	int recipients = 0;
	size_t i = 0;
	trid[0] = 0;
	while (i < len && pdu[i] >= 0x80 && pdu[i] != 0x84)
	{
		int field = pdu[i++] & 0x7F;
		size_t start = i;
		if (i >= len)
			break;
		if (pdu[i] < 0x1F)
			i += 1 + pdu[i];
		else if (pdu[i] == 0x1F)
		{
			size_t n = 0;
			for (i++; i < len && (pdu[i] & 0x80); i++)
				n = (n << 7) | (pdu[i] & 0x7F);
			n = (n << 7) | (i < len ? pdu[i] : 0);
			i += 1 + n;
		}
		else if (pdu[i] >= 0x80)
			i++;
		else
		{
			while (i < len && pdu[i] != 0)
				i++;
			i++;
			if (field == 0x18)
				snprintf(trid, trid_size, "%.*s", (int)(i - start - 1), (const char *)pdu + start);
		}
		/* To, Cc, Bcc */
		recipients += field == 0x17 || field == 0x02 || field == 0x01;
	}
	return recipients;
}

/* AT+KPSSEND?: the sender is ready; AT+KPSSEND="id": sends a stored MMS and then tells +KPSSR */
static int cmd_kpssend(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 'r')
		return RES_OK;
	if (c->type != 's')
		return RES_ERROR;
	sync_object *o = find_object(ph, c->a.value[0]);
	if (o == NULL || strcmp(o->category, "MMS") != 0)
		return error(c, E_UNKNOWN);
	if (strcmp(o->folder, "DRAFT") != 0 && strcmp(o->folder, "OUTBOX") != 0)
		return error(c, E_NOT_SENDABLE);
	char trid[64];
	int status = mms_recipients(o->data, o->len, trid, sizeof(trid)) > 0 ? 0 : E_SEND_FAILED;
	snprintf(o->folder, sizeof(o->folder), "%s", status == 0 ? "SENTBOX" : "OUTBOX");
	record_change(ph, o, 3);
	reply_info(s, "+KPSSEND: 1");
	reply_result(s, 0);
	reply_info(s, "+KPSSR: \"%s\",%d,\"%s\"", o->id, status, trid);
	return RES_DONE;
}

int sync_command(session *s, command *c)
{
	phone *ph = s->ph;
	const char *n = c->name;
	if (strcmp(n, "KPSV") == 0)
	{
		if (c->type != 'x')
			return RES_ERROR;
		reply_info(s, "+KPSV: 3.00");
		return RES_OK;
	}
	if (strcmp(n, "KPSL") == 0)
		return cmd_kpsl(s, c);
	if (strcmp(n, "KPSW") == 0)
		return cmd_kpsw(s, c);
	if (strcmp(n, "KPSSEND") == 0)
		return cmd_kpssend(s, c);
	if (c->type != 's')
		return RES_ERROR;
	const char *arg = c->a.value[0];
	if (strcmp(n, "KPSR") == 0 || strcmp(n, "KPSD") == 0)
	{
		sync_object *o = find_object(ph, arg);
		if (o == NULL)
			return error(c, E_UNKNOWN);
		if (n[3] == 'R')
			return reply_data(s, "KPSR", o->data, o->len);
		record_change(ph, o, 2);
		sync_object **p = &ph->sync_objects;
		while (*p != o)
			p = &(*p)->next;
		*p = o->next;
		free(o->data);
		free(o);
		return RES_OK;
	}
	if (strcmp(n, "KPSC") == 0)
	{
		/* a new anchor for a category and its changes cleared; "ALL" clears every category's */
		for (int i = 0; i < ph->sync_category_count; i++)
		{
			sync_category *cat = &ph->sync_categories[i];
			if (strcmp(arg, "ALL") == 0 || strcmp(arg, cat->name) == 0)
			{
				cat->change_count = 0;
				if (strcmp(arg, "ALL") != 0)
					hex_to_bytes(c->a.value[1], cat->anchor, 10);
			}
		}
		return strcmp(arg, "ALL") == 0 || find_category(ph, arg) != NULL ? RES_OK : error(c, E_TYPE);
	}
	sync_category *cat = find_category(ph, arg);
	if (cat == NULL)
		return error(c, E_TYPE);
	if (strcmp(n, "KPSA") == 0)
	{
		/* the anchor, then one status byte and ten id bytes a change */
		buffer b = { 0 };
		buf_byte(&b, 0);
		buf_put(&b, cat->anchor, 10);
		buf_put(&b, cat->changes, (size_t)cat->change_count * 11);
		reply_data(s, "KPSA", b.data, b.len);
		buf_free(&b);
		return RES_DONE;
	}
	if (strcmp(n, "KPSCAP") == 0)
	{
		const char *caps = strcmp(arg, "VEVENT") == 0 ? caps_vevent : strcmp(arg, "VTODO") == 0 ? caps_vtodo : NULL;
		if (caps == NULL)
			return error(c, E_TYPE);
		return reply_data(s, "KPSCAP", caps, strlen(caps));
	}
	return RES_ERROR;
}
