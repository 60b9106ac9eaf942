/*
 * Stand-in phone, OBEX side: the OBEX server of the stand-in phone (IrDA OBEX 1.2), reached on
 * its OBEX ports or after AT+CPROT=0 on its AT port. It serves folder browsing (target
 * F9EC7BC4-953C-11D2-984E-525400DC9E09, or no target) over the phone's file store, and under
 * the IRMC-SYNC and SYNCML-SYNC targets the IrMC objects of the phone memory phonebook
 * (telecom/devinfo.txt, telecom/pb.vcf, telecom/pb/info.log, telecom/pb/luid/...).
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#include "phone.h"

#define SERVER_MAX_PACKET 0x2000

enum { SERVICE_FILES = 0, SERVICE_IRMC = 1, SERVICE_SYNCML = 2 };

enum
{
	HI_NAME = 0x01, HI_TYPE = 0x42, HI_TARGET = 0x46, HI_BODY = 0x48, HI_END_OF_BODY = 0x49,
	HI_WHO = 0x4A, HI_APP_PARAMETERS = 0x4C, HI_LENGTH = 0xC3, HI_CONNECTION_ID = 0xCB
};

enum
{
	RC_CONTINUE = 0x90, RC_SUCCESS = 0xA0, RC_BAD_REQUEST = 0xC0, RC_FORBIDDEN = 0xC3, RC_NOT_FOUND = 0xC4,
	RC_DATABASE_FULL = 0xE0
};

static const unsigned char ftp_uuid[16] =
{
	0xF9, 0xEC, 0x7B, 0xC4, 0x95, 0x3C, 0x11, 0xD2, 0x98, 0x4E, 0x52, 0x54, 0x00, 0xDC, 0x9E, 0x09
};

typedef struct obex_state
{
	int connected;
	int service;
	int max_packet;
	int targeted;
	unsigned char target[32];
	int target_len;
	char cwd[512];
	/* PUT in progress */
	int put_active;
	int put_has_body;
	char put_name[512];
	buffer put_body;
	/* GET in progress */
	int get_active;
	int get_named;
	char get_name[512];
	char get_type[64];
	buffer get_data;
	size_t get_pos;
} obex_state;

typedef struct request
{
	int has_name;
	char name[512];
	char type[64];
	const unsigned char *target;
	int target_len;
	int has_target;
	int has_body;
	buffer body;
} request;

/* ------------------------------------------------------------------------------------------ */
/* Packets */

static void read_headers(const unsigned char *p, size_t len, size_t offset, request *r)
{
	size_t i = offset;
	while (i < len)
	{
		int id = p[i];
		size_t size;
		switch (id & 0xC0)
		{
			case 0x00:
			case 0x40:
				if (i + 3 > len)
					return;
				size = (size_t)(p[i + 1] << 8 | p[i + 2]);
				if (size < 3 || i + size > len)
					return;
				break;
			case 0x80:
				size = 2;
				break;
			default:
				size = 5;
				break;
		}
		if (i + size > len)
			return;
		const unsigned char *v = p + i + 3;
		size_t n = size >= 3 ? size - 3 : 0;
		switch (id)
		{
			case HI_NAME:
			{
				buffer b = { 0 };
				buf_puts(&b, "");
				for (size_t k = 0; k + 1 < n; k += 2)
				{
					int c = v[k] << 8 | v[k + 1];
					if (c == 0)
						break;
					utf8_encode(&b, c);
				}
				snprintf(r->name, sizeof(r->name), "%s", (const char *)b.data);
				buf_free(&b);
				r->has_name = 1;
				break;
			}
			case HI_TYPE:
				snprintf(r->type, sizeof(r->type), "%.*s", (int)n, (const char *)v);
				break;
			case HI_TARGET:
				r->target = v;
				r->target_len = (int)n;
				r->has_target = 1;
				break;
			case HI_BODY:
			case HI_END_OF_BODY:
				buf_put(&r->body, v, n);
				r->has_body = 1;
				break;
			default:
				break;
		}
		i += size;
	}
}

static void packet_begin(buffer *b, int code)
{
	buf_byte(b, (unsigned char)code);
	buf_byte(b, 0);
	buf_byte(b, 0);
}

static void packet_end(session *s, buffer *b)
{
	b->data[1] = (unsigned char)(b->len >> 8);
	b->data[2] = (unsigned char)(b->len & 0xFF);
	buf_put(&s->out, b->data, b->len);
	buf_free(b);
}

static void put_header(buffer *b, int id, const void *value, size_t len)
{
	buf_byte(b, (unsigned char)id);
	buf_byte(b, (unsigned char)((len + 3) >> 8));
	buf_byte(b, (unsigned char)((len + 3) & 0xFF));
	buf_put(b, value, len);
}

static void put_header32(buffer *b, int id, unsigned int value)
{
	unsigned char v[5] = { (unsigned char)id, (unsigned char)(value >> 24), (unsigned char)(value >> 16),
		(unsigned char)(value >> 8), (unsigned char)value };
	buf_put(b, v, 5);
}

static void reply_code(session *s, int code)
{
	buffer b = { 0 };
	packet_begin(&b, code);
	packet_end(s, &b);
}

/* ------------------------------------------------------------------------------------------ */
/* File store */

static obex_file *file_find(phone *ph, const char *path)
{
	for (obex_file *f = ph->files; f != NULL; f = f->next)
	{
		if (strcmp(f->path, path) == 0)
			return f;
	}
	return NULL;
}

static void join_path(char *out, size_t size, const char *dir, const char *name)
{
	if (dir[0])
		snprintf(out, size, "%s/%s", dir, name);
	else
		snprintf(out, size, "%s", name);
}

static obex_file *file_add(phone *ph, const char *path, int is_dir)
{
	obex_file *f = calloc(1, sizeof(obex_file));
	f->path = strdup(path);
	f->is_dir = is_dir;
	f->mtime = time(NULL);
	obex_file **tail = &ph->files;
	while (*tail != NULL)
		tail = &(*tail)->next;
	*tail = f;
	return f;
}

/* Parent folder of path: "a/b" gives "a", "a" gives "" */
static void parent_of(const char *path, char *out, size_t size)
{
	const char *slash = strrchr(path, '/');
	size_t n = slash != NULL ? (size_t)(slash - path) : 0;
	if (n >= size)
		n = size - 1;
	memmove(out, path, n);
	out[n] = 0;
}

static int is_child(const obex_file *f, const char *dir)
{
	char parent[512];
	parent_of(f->path, parent, sizeof(parent));
	return f->path[0] && strcmp(parent, dir) == 0;
}

static void xml_text(buffer *b, const char *text)
{
	for (const char *p = text; *p; p++)
	{
		switch (*p)
		{
			case '&': buf_puts(b, "&amp;"); break;
			case '<': buf_puts(b, "&lt;"); break;
			case '>': buf_puts(b, "&gt;"); break;
			case '"': buf_puts(b, "&quot;"); break;
			default: buf_byte(b, (unsigned char)*p); break;
		}
	}
}

static void folder_listing(phone *ph, const char *dir, buffer *b)
{
	buf_puts(b, "<?xml version=\"1.0\"?>\n<!DOCTYPE folder-listing SYSTEM \"obex-folder-listing.dtd\">\n"
		"<folder-listing version=\"1.0\">\n");
	if (dir[0])
		buf_puts(b, "  <parent-folder/>\n");
	for (int pass = 0; pass < 2; pass++)
	{
		for (obex_file *f = ph->files; f != NULL; f = f->next)
		{
			if (!is_child(f, dir) || f->is_dir != (pass == 0))
				continue;
			const char *slash = strrchr(f->path, '/');
			struct tm t;
			char stamp[32];
			gmtime_r(&f->mtime, &t);
			strftime(stamp, sizeof(stamp), "%Y%m%dT%H%M%SZ", &t);
			buf_puts(b, pass == 0 ? "  <folder name=\"" : "  <file name=\"");
			xml_text(b, slash != NULL ? slash + 1 : f->path);
			if (pass == 1)
				buf_printf(b, "\" size=\"%zu", f->len);
			buf_printf(b, "\" modified=\"%s\"/>\n", stamp);
		}
	}
	buf_puts(b, "</folder-listing>\n");
}

static void capability(phone *ph, buffer *b)
{
	buf_printf(b, "<?xml version=\"1.0\"?>\n<Capability Version=\"1.0\">\n<General>\n"
		"<Manufacturer>%s</Manufacturer>\n<Model>%s</Model>\n<SN>%015lld</SN>\n</General>\n"
		"<Service><Name>Folder-Browsing</Name><UUID>F9EC7BC4-953C-11D2-984E-525400DC9E09</UUID></Service>\n"
		"<Service><Name>IrMC-Synchronization</Name><UUID>IRMC-SYNC</UUID></Service>\n"
		"</Capability>\n", ph->manufacturer, ph->model, ph->imei);
}

/* Resolves a SETPATH name against the current folder; returns 0 when a folder is missing. */
static int change_folder(phone *ph, obex_state *o, const char *name, int create)
{
	char path[512];
	snprintf(path, sizeof(path), "%s", name[0] == '/' ? "" : o->cwd);
	char copy[512];
	snprintf(copy, sizeof(copy), "%s", name);
	char *save;
	for (char *seg = strtok_r(copy, "/", &save); seg != NULL; seg = strtok_r(NULL, "/", &save))
	{
		char next[512];
		join_path(next, sizeof(next), path, seg);
		obex_file *f = file_find(ph, next);
		if (f == NULL && create)
			f = file_add(ph, next, 1);
		if (f == NULL || !f->is_dir)
			return 0;
		snprintf(path, sizeof(path), "%s", next);
	}
	snprintf(o->cwd, sizeof(o->cwd), "%s", path);
	return 1;
}

static int file_get(phone *ph, obex_state *o, const char *name, buffer *b)
{
	char path[512];
	if (name[0] == '/')
		snprintf(path, sizeof(path), "%s", name + 1);
	else
		join_path(path, sizeof(path), o->cwd, name);
	obex_file *f = file_find(ph, path);
	if (f == NULL || f->is_dir)
		return RC_NOT_FOUND;
	buf_put(b, f->data, f->len);
	return RC_SUCCESS;
}

static int file_put(phone *ph, obex_state *o, const char *name, int has_body, buffer *body)
{
	char path[512];
	if (!name[0] || strchr(name, '/') != NULL)
		return RC_BAD_REQUEST;
	join_path(path, sizeof(path), o->cwd, name);
	obex_file *f = file_find(ph, path);
	if (!has_body)
	{
		if (f == NULL)
			return RC_NOT_FOUND;
		for (obex_file *c = ph->files; c != NULL; c = c->next)
		{
			if (is_child(c, path))
				return RC_FORBIDDEN;
		}
		obex_file **link = &ph->files;
		while (*link != f)
			link = &(*link)->next;
		*link = f->next;
		free(f->path);
		free(f->data);
		free(f);
		return RC_SUCCESS;
	}
	if (f != NULL && f->is_dir)
		return RC_FORBIDDEN;
	if (f == NULL)
		f = file_add(ph, path, 0);
	free(f->data);
	f->data = malloc(body->len + 1);
	if (body->len > 0)
		memcpy(f->data, body->data, body->len);
	f->len = body->len;
	f->mtime = time(NULL);
	return RC_SUCCESS;
}

/* ------------------------------------------------------------------------------------------ */
/* IrMC phonebook over the phone memory */

static pb_entry *entry_by_luid(phone *ph, int luid, int *index)
{
	pb_memory *mem = &ph->pb[1];
	for (int i = 0; i < mem->size; i++)
	{
		if (mem->entries[i].used && mem->entries[i].luid == luid)
		{
			if (index != NULL)
				*index = i + 1;
			return &mem->entries[i];
		}
	}
	return NULL;
}

static int ascii_only(const char *text)
{
	for (const unsigned char *p = (const unsigned char *)text; *p; p++)
	{
		if (*p >= 0x80)
			return 0;
	}
	return 1;
}

/* vCard 2.1 of a phone-memory entry: the one put over OBEX when there is one, with its IrMC id */
void irmc_vcard(phone *ph, pb_entry *e, buffer *b)
{
	if (e->vcard != NULL)
	{
		const char *p = e->vcard;
		while (*p)
		{
			const char *end = strchr(p, '\n');
			size_t n = end != NULL ? (size_t)(end - p + 1) : strlen(p);
			if (strncasecmp(p, "X-IRMC-LUID", 11) == 0)
			{
				p += n;
				continue;
			}
			if (strncasecmp(p, "END:VCARD", 9) == 0)
				buf_printf(b, "X-IRMC-LUID:%d\r\n", e->luid);
			buf_put(b, p, n);
			p += n;
		}
		if (b->len > 0 && b->data[b->len - 1] != '\n')
			buf_puts(b, "\r\n");
		return;
	}
	const char *charset = ascii_only(e->name) ? "" : ";CHARSET=UTF-8";
	buf_printf(b, "BEGIN:VCARD\r\nVERSION:2.1\r\nN%s:%s\r\nFN%s:%s\r\nTEL;%s:%s\r\nX-IRMC-LUID:%d\r\nEND:VCARD\r\n",
		charset, e->name, charset, e->name, e->type == 145 ? "CELL" : "VOICE", e->number, e->luid);
}

/* Value of a vCard property ("N", "FN", "TEL"), unfolded, quoted-printable decoded */
static int vcard_value(const char *card, const char *property, char *out, size_t size)
{
	size_t plen = strlen(property);
	const char *p = card;
	while (*p)
	{
		const char *line = p;
		const char *end = strchr(p, '\n');
		p = end != NULL ? end + 1 : p + strlen(p);
		if (strncasecmp(line, property, plen) != 0 || (line[plen] != ':' && line[plen] != ';'))
			continue;
		const char *colon = memchr(line, ':', (size_t)(p - line));
		if (colon == NULL)
			continue;
		int qp = memmem(line, (size_t)(colon - line), "QUOTED-PRINTABLE", 16) != NULL;
		size_t n = 0;
		for (const char *v = colon + 1; v < p && *v != '\r' && *v != '\n' && n < size - 1; v++)
		{
			if (qp && v[0] == '=' && v + 2 < p && v[1] != '\r')
			{
				char hex[3] = { v[1], v[2], 0 };
				out[n++] = (char)strtol(hex, NULL, 16);
				v += 2;
			}
			else
				out[n++] = *v;
		}
		out[n] = 0;
		return 1;
	}
	return 0;
}

/* Name and number of a vCard, as the AT side shows them */
static void vcard_summary(const char *card, char *name, size_t name_size, char *number, size_t number_size)
{
	char value[512];
	name[0] = 0;
	number[0] = 0;
	if (vcard_value(card, "FN", value, sizeof(value)) && value[0])
		snprintf(name, name_size, "%s", value);
	else if (vcard_value(card, "N", value, sizeof(value)))
	{
		char *given = strchr(value, ';');
		if (given != NULL)
		{
			*given++ = 0;
			char *rest = strchr(given, ';');
			if (rest != NULL)
				*rest = 0;
			snprintf(name, name_size, "%s%s%s", given, given[0] && value[0] ? " " : "", value);
		}
		else
			snprintf(name, name_size, "%s", value);
	}
	if (vcard_value(card, "TEL", value, sizeof(value)))
	{
		size_t n = 0;
		for (const char *v = value; *v && n < number_size - 1 && n < PB_NUMBER_LEN; v++)
		{
			if (strchr("0123456789+*#", *v))
				number[n++] = *v;
		}
		number[n] = 0;
	}
	/* the phone memory holds at most PB_NAME_LEN characters */
	const char *p = name;
	for (int i = 0; *p && i < PB_NAME_LEN; i++)
		utf8_decode(&p);
	name[p - name] = 0;
}

static void change_log(phone *ph, int since, buffer *b)
{
	int used = 0;
	for (int i = 0; i < ph->pb[1].size; i++)
		used += ph->pb[1].entries[i].used;
	buf_printf(b, "SN:%015lld\r\nDID:%015lld-ME\r\nTotal-Records:%d\r\nMaximum-Records:%d\r\n", ph->imei, ph->imei,
		used, ph->pb[1].size);
	if (since > ph->cc || since < 0)
	{
		buf_puts(b, "*\r\n");
		return;
	}
	for (int i = 0; i < ph->change_count; i++)
	{
		change *c = &ph->changes[i];
		if (c->cc <= since)
			continue;
		int later = 0;
		for (int k = i + 1; k < ph->change_count && !later; k++)
			later = ph->changes[k].luid == c->luid;
		if (!later)
			buf_printf(b, "%c:%d::%d\r\n", c->kind, c->cc, c->luid);
	}
}

static int irmc_get(phone *ph, const char *name, buffer *b)
{
	pb_memory *mem = &ph->pb[1];
	int used = 0;
	for (int i = 0; i < mem->size; i++)
		used += mem->entries[i].used;
	if (strcmp(name, "telecom/devinfo.txt") == 0)
		buf_printf(b, "MANU:%s\r\nMOD:%s\r\nSN:%015lld\r\nIRMC-VERSION:1.1\r\nPB-TYPE-TX:VCARD2.1\r\n"
			"PB-TYPE-RX:VCARD2.1\r\n", ph->manufacturer, ph->model, ph->imei);
	else if (strcmp(name, "telecom/pb/info.log") == 0)
		buf_printf(b, "Total-Records:%d\r\nMaximum-Records:%d\r\nX-IRMC-FIELDS:\r\nN:%d\r\nTEL:%d\r\n<End>\r\n",
			used, mem->size, PB_NAME_LEN, PB_NUMBER_LEN);
	else if (strcmp(name, "telecom/pb/luid/cc.log") == 0)
		buf_printf(b, "%d", ph->cc);
	else if (strcmp(name, "telecom/pb.vcf") == 0)
	{
		for (int i = 0; i < mem->size; i++)
		{
			if (mem->entries[i].used)
				irmc_vcard(ph, &mem->entries[i], b);
		}
	}
	else if (strncmp(name, "telecom/pb/luid/", 16) == 0)
	{
		const char *id = name + 16;
		char *end;
		long v = strtol(id, &end, 10);
		if (end == id)
			return RC_NOT_FOUND;
		if (strcmp(end, ".log") == 0)
			change_log(ph, (int)v, b);
		else if (strcmp(end, ".vcf") == 0)
		{
			pb_entry *e = entry_by_luid(ph, (int)v, NULL);
			if (e == NULL)
				return RC_NOT_FOUND;
			irmc_vcard(ph, e, b);
		}
		else
			return RC_NOT_FOUND;
	}
	else
		return RC_NOT_FOUND;
	return RC_SUCCESS;
}

/* PUT of telecom/pb/luid/<id>.vcf: adds (no id), replaces or, with no body, deletes an entry. */
static int irmc_put(phone *ph, const char *name, int has_body, buffer *body, buffer *reply)
{
	if (strncmp(name, "telecom/pb/luid/", 16) != 0)
		return RC_FORBIDDEN;
	const char *id = name + 16;
	const char *dot = strstr(id, ".vcf");
	if (dot == NULL || dot[4] != 0)
		return RC_BAD_REQUEST;
	int luid = dot > id ? atoi(id) : 0;
	pb_memory *mem = &ph->pb[1];
	int index = 0;
	pb_entry *e = luid != 0 ? entry_by_luid(ph, luid, &index) : NULL;
	if (!has_body || body->len == 0)
	{
		if (e == NULL)
			return RC_NOT_FOUND;
		pb_clear(ph, mem, index);
	}
	else
	{
		char card_name[PB_NAME_LEN * 4 + 1];
		char number[PB_NUMBER_LEN + 1];
		buf_puts(body, "");
		vcard_summary((const char *)body->data, card_name, sizeof(card_name), number, sizeof(number));
		if (e == NULL)
		{
			for (int i = 1; i <= mem->size && index == 0; i++)
			{
				if (!mem->entries[i - 1].used)
					index = i;
			}
			if (index == 0)
				return RC_DATABASE_FULL;
		}
		pb_set(ph, mem, index, number, number[0] == '+' ? 145 : 129, card_name);
		e = &mem->entries[index - 1];
		e->vcard = strdup((const char *)body->data);
		luid = e->luid;
	}
	char luid_text[16];
	char cc_text[16];
	snprintf(luid_text, sizeof(luid_text), "%d", luid);
	snprintf(cc_text, sizeof(cc_text), "%d", ph->cc);
	buffer p = { 0 };
	buf_byte(&p, 0x01);
	buf_byte(&p, (unsigned char)strlen(luid_text));
	buf_puts(&p, luid_text);
	buf_byte(&p, 0x02);
	buf_byte(&p, (unsigned char)strlen(cc_text));
	buf_puts(&p, cc_text);
	put_header(reply, HI_APP_PARAMETERS, p.data, p.len);
	buf_free(&p);
	return RC_SUCCESS;
}

/* ------------------------------------------------------------------------------------------ */
/* Operations */

static void send_get_chunk(session *s, obex_state *o)
{
	buffer b = { 0 };
	size_t remaining = o->get_data.len - o->get_pos;
	size_t room = (size_t)o->max_packet - 3 - 3 - (o->get_pos == 0 ? 5 : 0);
	int last = remaining <= room;
	size_t n = last ? remaining : room;
	packet_begin(&b, last ? RC_SUCCESS : RC_CONTINUE);
	if (o->get_pos == 0)
		put_header32(&b, HI_LENGTH, (unsigned int)o->get_data.len);
	put_header(&b, last ? HI_END_OF_BODY : HI_BODY, o->get_data.data + o->get_pos, n);
	o->get_pos += n;
	packet_end(s, &b);
	if (last)
	{
		o->get_active = 0;
		buf_free(&o->get_data);
	}
}

static void do_get(session *s, obex_state *o)
{
	phone *ph = s->ph;
	int rc;
	buf_free(&o->get_data);
	buf_puts(&o->get_data, "");
	if (strcmp(o->get_type, "x-obex/folder-listing") == 0)
	{
		char dir[512];
		snprintf(dir, sizeof(dir), "%s", o->cwd);
		rc = RC_SUCCESS;
		if (o->get_named && o->get_name[0])
		{
			join_path(dir, sizeof(dir), o->cwd, o->get_name);
			obex_file *f = file_find(ph, dir);
			rc = f != NULL && f->is_dir ? RC_SUCCESS : RC_NOT_FOUND;
		}
		if (rc == RC_SUCCESS)
			folder_listing(ph, dir, &o->get_data);
	}
	else if (strcmp(o->get_type, "x-obex/capability") == 0)
	{
		capability(ph, &o->get_data);
		rc = RC_SUCCESS;
	}
	else if (!o->get_named)
		rc = RC_NOT_FOUND;
	else if (o->service == SERVICE_FILES)
		rc = file_get(ph, o, o->get_name, &o->get_data);
	else
		rc = irmc_get(ph, o->get_name, &o->get_data);
	if (rc != RC_SUCCESS)
	{
		o->get_active = 0;
		buf_free(&o->get_data);
		reply_code(s, rc);
		return;
	}
	o->get_pos = 0;
	send_get_chunk(s, o);
}

static void do_put(session *s, obex_state *o)
{
	buffer b = { 0 };
	buffer headers = { 0 };
	int rc;
	if (o->service == SERVICE_FILES)
		rc = file_put(s->ph, o, o->put_name, o->put_has_body, &o->put_body);
	else
		rc = irmc_put(s->ph, o->put_name, o->put_has_body, &o->put_body, &headers);
	packet_begin(&b, rc);
	if (rc == RC_SUCCESS)
		buf_put(&b, headers.data, headers.len);
	packet_end(s, &b);
	buf_free(&headers);
	o->put_active = 0;
	buf_free(&o->put_body);
}

static void do_connect(session *s, obex_state *o, const unsigned char *p, size_t len)
{
	request r = { 0 };
	if (len < 7)
	{
		reply_code(s, RC_BAD_REQUEST);
		return;
	}
	read_headers(p, len, 7, &r);
	int service = SERVICE_FILES;
	int targeted = r.has_target && r.target_len > 0;
	if (targeted)
	{
		if (r.target_len == 16 && memcmp(r.target, ftp_uuid, 16) == 0)
			service = SERVICE_FILES;
		else if (r.target_len == 9 && memcmp(r.target, "IRMC-SYNC", 9) == 0)
			service = SERVICE_IRMC;
		else if (r.target_len == 11 && memcmp(r.target, "SYNCML-SYNC", 11) == 0)
			service = SERVICE_SYNCML;
		else
		{
			buf_free(&r.body);
			reply_code(s, RC_NOT_FOUND);
			return;
		}
	}
	int client_max = p[5] << 8 | p[6];
	o->connected = 1;
	o->service = service;
	o->max_packet = client_max < 255 ? 255 : client_max;
	o->cwd[0] = 0;
	buffer b = { 0 };
	packet_begin(&b, RC_SUCCESS);
	buf_byte(&b, 0x10);
	buf_byte(&b, 0x00);
	buf_byte(&b, SERVER_MAX_PACKET >> 8);
	buf_byte(&b, SERVER_MAX_PACKET & 0xFF);
	if (targeted)
	{
		put_header32(&b, HI_CONNECTION_ID, 1);
		put_header(&b, HI_WHO, r.target, (size_t)r.target_len);
	}
	packet_end(s, &b);
	buf_free(&r.body);
}

static void reset_operations(obex_state *o)
{
	o->put_active = 0;
	o->get_active = 0;
	buf_free(&o->put_body);
	buf_free(&o->get_data);
}

static void handle_packet(session *s, obex_state *o, const unsigned char *p, size_t len)
{
	int opcode = p[0];
	request r = { 0 };
	if (opcode == 0x80)
	{
		reset_operations(o);
		do_connect(s, o, p, len);
		return;
	}
	if (opcode == 0x81)
	{
		reset_operations(o);
		o->connected = 0;
		reply_code(s, RC_SUCCESS);
		if (s->obex_from_at)
		{
			s->mode = MODE_AT;
			s->obex_from_at = 0;
			buf_puts(&s->out, "\r\nOK\r\n");
		}
		return;
	}
	if (opcode == 0xFF)
	{
		reset_operations(o);
		reply_code(s, RC_SUCCESS);
		return;
	}
	if (!o->connected)
	{
		reply_code(s, RC_BAD_REQUEST);
		return;
	}
	switch (opcode & 0x7F)
	{
		case 0x02:
			read_headers(p, len, 3, &r);
			if (!o->put_active)
			{
				o->put_active = 1;
				o->put_has_body = 0;
				o->put_name[0] = 0;
				buf_free(&o->put_body);
			}
			if (r.has_name)
				snprintf(o->put_name, sizeof(o->put_name), "%s", r.name);
			if (r.has_body)
			{
				o->put_has_body = 1;
				buf_put(&o->put_body, r.body.data, r.body.len);
			}
			if (opcode & 0x80)
				do_put(s, o);
			else
				reply_code(s, RC_CONTINUE);
			break;
		case 0x03:
			if (o->get_active && o->get_pos > 0)
			{
				send_get_chunk(s, o);
				break;
			}
			read_headers(p, len, 3, &r);
			if (!o->get_active)
			{
				o->get_active = 1;
				o->get_named = 0;
				o->get_name[0] = 0;
				o->get_type[0] = 0;
			}
			if (r.has_name)
			{
				o->get_named = 1;
				snprintf(o->get_name, sizeof(o->get_name), "%s", r.name);
			}
			if (r.type[0])
				snprintf(o->get_type, sizeof(o->get_type), "%s", r.type);
			if (opcode & 0x80)
				do_get(s, o);
			else
				reply_code(s, RC_CONTINUE);
			break;
		case 0x05:
		{
			if (len < 5)
			{
				reply_code(s, RC_BAD_REQUEST);
				break;
			}
			int flags = p[3];
			read_headers(p, len, 5, &r);
			int ok = 1;
			if (flags & 0x01)
			{
				if (!o->cwd[0])
					ok = 0;
				else
					parent_of(o->cwd, o->cwd, sizeof(o->cwd));
			}
			if (ok && r.has_name && r.name[0])
				ok = change_folder(s->ph, o, r.name, (flags & 0x02) == 0);
			else if (ok && !(flags & 0x01))
				o->cwd[0] = 0;
			reply_code(s, ok ? RC_SUCCESS : RC_NOT_FOUND);
			break;
		}
		default:
			reply_code(s, RC_BAD_REQUEST);
			break;
	}
	buf_free(&r.body);
}

void obex_input(session *s)
{
	if (s->obex == NULL)
		s->obex = calloc(1, sizeof(obex_state));
	while (s->in.len >= 3 && s->mode == MODE_OBEX)
	{
		size_t len = (size_t)(s->in.data[1] << 8 | s->in.data[2]);
		if (len < 3)
		{
			buf_consume(&s->in, s->in.len);
			reply_code(s, RC_BAD_REQUEST);
			return;
		}
		if (s->in.len < len)
			return;
		unsigned char *packet = malloc(len);
		memcpy(packet, s->in.data, len);
		buf_consume(&s->in, len);
		handle_packet(s, s->obex, packet, len);
		free(packet);
	}
}

void obex_free(session *s)
{
	if (s->obex != NULL)
	{
		reset_operations(s->obex);
		free(s->obex);
		s->obex = NULL;
	}
}
