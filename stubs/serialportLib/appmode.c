/*
 * Stand-in phone, application mode: what a phone driven by 010's file-capable phone class
 * (Devices.PhoneFileDriver) answers on its AT port after AT$LGAPP=1. From then on the port carries
 * the framed commands of SmartConnect.DeviceSession, as 010_App/src/SmartConnect/
 * DeviceSessionProtocol.cs writes and reads them: a frame is a command code, the session token and
 * the command's fields, its CRC-16/X.25, with 0x7E and 0x7D escaped by 0x7D and the byte xor 0x20,
 * and a closing 0x7E; the reply frame repeats the code and token and adds a status before its
 * fields. Numbers are little-endian, strings a 16-bit byte count and UTF-8, lists a 16-bit count.
 * The contacts are the phone's phonebooks (ME ids carry 0x01000000, SIM ids are the SIM index), the
 * files its OBEX file store. The session-end command brings the port back to AT commands.
 * AT$USBMODE is the phone's USB mode (0 mass storage, 1 modem), which the AT mode switcher of a
 * driver file's [MODE_SWITCHING] section sets.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#include "phone.h"

enum { ST_OK = 0x00, ST_MORE = 0x01, ST_NOT_FOUND = 0x02, ST_FULL = 0x04, ST_FAILED = 0xFF };

#define ME_ID_FLAG   0x01000000
#define PART_SIZE    4093
#define TICKS_1970   621355968000000000LL

typedef struct app_state
{
	int contact_cursor;     /* next phonebook index of the contact listings */
	int name_cursor;
} app_state;

static int usb_mode[MAX_PHONES];

/* ------------------------------------------------------------------------------------------ */
/* Fields */

typedef struct reader
{
	const unsigned char *p;
	size_t left;
	int bad;
} reader;

static unsigned read_u(reader *r, int size)
{
	unsigned v = 0;
	if (r->left < (size_t)size)
	{
		r->bad = 1;
		return 0;
	}
	for (int i = 0; i < size; i++)
		v |= (unsigned)r->p[i] << (8 * i);
	r->p += size;
	r->left -= (size_t)size;
	return v;
}

static void read_string(reader *r, char *out, size_t size)
{
	size_t n = read_u(r, 2);
	if (n > r->left)
	{
		r->bad = 1;
		n = 0;
	}
	size_t k = n < size - 1 ? n : size - 1;
	memcpy(out, r->p, k);
	out[k] = 0;
	r->p += n;
	r->left -= n;
}

static void put_u(buffer *b, unsigned long long v, int size)
{
	for (int i = 0; i < size; i++)
		buf_byte(b, (unsigned char)(v >> (8 * i)));
}

static void put_string(buffer *b, const char *text)
{
	size_t n = strlen(text);
	put_u(b, n, 2);
	buf_put(b, text, n);
}

/* ------------------------------------------------------------------------------------------ */
/* Frames */

static unsigned short crc16(const unsigned char *data, size_t len)
{
	unsigned short crc = 0xFFFF;
	for (size_t i = 0; i < len; i++)
	{
		crc ^= data[i];
		for (int bit = 0; bit < 8; bit++)
			crc = (crc & 1) ? (unsigned short)((crc >> 1) ^ 0x8408) : (unsigned short)(crc >> 1);
	}
	return (unsigned short)~crc;
}

static void put_escaped(buffer *out, unsigned char b)
{
	if (b == 0x7E || b == 0x7D)
	{
		buf_byte(out, 0x7D);
		buf_byte(out, b ^ 0x20);
	}
	else
		buf_byte(out, b);
}

/* Sends the reply frame of the command code with its status and fields */
static void reply(session *s, unsigned char code, unsigned char token, int status, buffer *fields)
{
	buffer body = { 0 };
	buf_byte(&body, code);
	buf_byte(&body, token);
	buf_byte(&body, (unsigned char)status);
	if (fields != NULL)
		buf_put(&body, fields->data, fields->len);
	unsigned short crc = crc16(body.data, body.len);
	for (size_t i = 0; i < body.len; i++)
		put_escaped(&s->out, body.data[i]);
	put_escaped(&s->out, (unsigned char)(crc & 0xFF));
	put_escaped(&s->out, (unsigned char)(crc >> 8));
	buf_byte(&s->out, 0x7E);
	buf_free(&body);
}

/* ------------------------------------------------------------------------------------------ */
/* Contacts */

static pb_memory *contact_memory(phone *ph, int id, int *index)
{
	pb_memory *mem = &ph->pb[(id & ME_ID_FLAG) ? 1 : 0];
	*index = id & 0xFFFFFF;
	return *index >= 1 && *index <= mem->size ? mem : NULL;
}

static int next_used(pb_memory *mem, int from)
{
	for (int i = from; i <= mem->size; i++)
	{
		if (mem->entries[i - 1].used)
			return i;
	}
	return 0;
}

/* One ME entry as a whole contact, or the end of the list */
static void contact_record(phone *ph, app_state *a, buffer *f)
{
	pb_memory *mem = &ph->pb[1];
	int i = next_used(mem, a->contact_cursor);
	buf_byte(f, i != 0);
	if (i == 0)
		return;
	a->contact_cursor = i + 1;
	pb_entry *e = &mem->entries[i - 1];
	put_u(f, (unsigned)(ME_ID_FLAG | i), 4);           /* ContactId */
	put_u(f, (unsigned)(ME_ID_FLAG | i), 4);           /* RecordId */
	put_u(f, 1, 2);
	put_string(f, e->name);                             /* Name */
	put_string(f, "");                                  /* SpeedDial */
	put_u(f, 1, 2);
	put_string(f, e->number);                           /* Phone */
	put_string(f, "ME");                                /* Memory */
	put_u(f, 0, 2);                                     /* Email */
	put_string(f, "");                                  /* Url */
	put_string(f, "");                                  /* Company */
	put_string(f, "");                                  /* Note */
	put_u(f, 0xFFFFFFFF, 4);                            /* GroupId */
	put_u(f, 0xFFFFFFFF, 4);                            /* PictureId */
	put_u(f, 0, 4);                                     /* RingtoneId */
	put_u(f, 0, 4);                                     /* PrivateFlag */
	put_u(f, (unsigned)i, 4);                           /* Position */
	put_u(f, 0xFFFFFFFFFFFFFFFFULL, 8);                 /* Birthday */
	put_u(f, 0xFFFFFFFF, 4);                            /* CalendarMode */
	put_u(f, 0xFFFFFFFF, 4);                            /* PoemId */
}

/* One SIM entry as an id and a name, or the end of the list */
static void contact_name(phone *ph, app_state *a, buffer *f)
{
	pb_memory *mem = &ph->pb[0];
	int i = next_used(mem, a->name_cursor);
	buf_byte(f, i != 0);
	if (i == 0)
		return;
	a->name_cursor = i + 1;
	put_u(f, (unsigned)i, 4);
	put_u(f, (unsigned)i, 4);
	put_string(f, mem->entries[i - 1].name);
}

/* Stores a contact (name parts joined by spaces, the first number) at index, or at the first
   free index when index is 0; returns the index, 0 when the memory is full. */
static int contact_store(phone *ph, pb_memory *mem, int index, reader *r)
{
	char name[PB_NAME_LEN * 4 + 1] = "";
	char number[PB_NUMBER_LEN + 1] = "";
	char part[PB_NAME_LEN * 4 + 1];
	unsigned n = read_u(r, 2);
	for (unsigned k = 0; k < n && !r->bad; k++)
	{
		read_string(r, part, sizeof(part));
		if (part[0] && name[0])
			strncat(name, " ", sizeof(name) - strlen(name) - 1);
		strncat(name, part, sizeof(name) - strlen(name) - 1);
	}
	read_string(r, part, sizeof(part));                 /* SpeedDial */
	n = read_u(r, 2);
	for (unsigned k = 0; k < n && !r->bad; k++)
	{
		read_string(r, part, sizeof(part));
		if (k == 0)
			snprintf(number, sizeof(number), "%s", part);
	}
	if (r->bad)
		return -1;
	if (index == 0)
	{
		for (int i = 1; i <= mem->size && index == 0; i++)
		{
			if (!mem->entries[i - 1].used)
				index = i;
		}
		if (index == 0)
			return 0;
	}
	return pb_set(ph, mem, index, number, number[0] == '+' ? 145 : 129, name);
}

/* ------------------------------------------------------------------------------------------ */
/* Files */

/* "/a/b/" and "a/b" give the store's "a/b"; a file name is joined to its folder */
static void store_path(const char *dir, const char *name, char *out, size_t size)
{
	char joined[1024];
	snprintf(joined, sizeof(joined), "%s/%s", dir, name);
	const char *p = joined;
	size_t n = 0;
	while (*p && n < size - 1)
	{
		if (*p == '/' && (n == 0 || out[n - 1] == '/'))
		{
			p++;
			continue;
		}
		out[n++] = *p++;
	}
	while (n > 0 && out[n - 1] == '/')
		n--;
	out[n] = 0;
}

static obex_file *find_file(phone *ph, const char *path)
{
	for (obex_file *f = ph->files; f != NULL; f = f->next)
	{
		if (strcmp(f->path, path) == 0)
			return f;
	}
	return NULL;
}

/* Direct child of dir ("" the root): returns its name */
static const char *child_name(const obex_file *f, const char *dir)
{
	size_t n = strlen(dir);
	if (n == 0)
		return f->path[0] && strchr(f->path, '/') == NULL ? f->path : NULL;
	if (strncmp(f->path, dir, n) != 0 || f->path[n] != '/' || strchr(f->path + n + 1, '/') != NULL)
		return NULL;
	return f->path + n + 1;
}

static int is_folder(phone *ph, const char *path)
{
	obex_file *f = find_file(ph, path);
	return path[0] == 0 || (f != NULL && f->is_dir);
}

static obex_file *add_file(phone *ph, const char *path, int is_dir)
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

/* Removes path and what a folder holds */
static int remove_files(phone *ph, const char *path)
{
	size_t n = strlen(path);
	int removed = 0;
	obex_file **link = &ph->files;
	while (*link != NULL)
	{
		obex_file *f = *link;
		if (n > 0 && strncmp(f->path, path, n) == 0 && (f->path[n] == 0 || f->path[n] == '/'))
		{
			*link = f->next;
			free(f->path);
			free(f->data);
			free(f);
			removed = 1;
		}
		else
			link = &f->next;
	}
	return removed;
}

static int rename_files(phone *ph, const char *from, const char *to)
{
	size_t n = strlen(from);
	if (n == 0 || find_file(ph, from) == NULL || find_file(ph, to) != NULL)
		return 0;
	for (obex_file *f = ph->files; f != NULL; f = f->next)
	{
		if (strncmp(f->path, from, n) == 0 && (f->path[n] == 0 || f->path[n] == '/'))
		{
			char *path = malloc(strlen(to) + strlen(f->path + n) + 1);
			sprintf(path, "%s%s", to, f->path + n);
			free(f->path);
			f->path = path;
		}
	}
	return 1;
}

static int file_command(session *s, unsigned char code, reader *r, buffer *f)
{
	phone *ph = s->ph;
	char dir[512], name[512], path[1024], parent[1024];
	read_string(r, dir, sizeof(dir));
	read_string(r, name, sizeof(name));
	store_path(dir, name, path, sizeof(path));
	store_path(dir, "", parent, sizeof(parent));
	if (r->bad)
		return ST_FAILED;
	obex_file *file = find_file(ph, path);
	switch (code)
	{
		case 0x10:      /* folder listing: "name>D" for a folder, ':' between entries */
		{
			if (!is_folder(ph, path))
				return ST_NOT_FOUND;
			buffer list = { 0 };
			buf_puts(&list, "");
			for (obex_file *c = ph->files; c != NULL; c = c->next)
			{
				const char *child = child_name(c, path);
				if (child == NULL)
					continue;
				if (list.len > 0)
					buf_byte(&list, ':');
				buf_puts(&list, child);
				if (c->is_dir)
					buf_puts(&list, ">D");
			}
			put_string(f, (const char *)list.data);
			buf_free(&list);
			return ST_OK;
		}
		case 0x11:      /* details: attributes, length, creation time */
		{
			if (file == NULL && path[0])
				return ST_NOT_FOUND;
			time_t t = file != NULL ? file->mtime : time(NULL);
			put_u(f, 0, 2);
			put_u(f, file != NULL ? file->len : 0, 8);
			put_u(f, (unsigned long long)(TICKS_1970 + (long long)t * 10000000LL), 8);
			return ST_OK;
		}
		case 0x12:      /* rename within the folder */
		{
			char to_name[512], to[1024];
			read_string(r, to_name, sizeof(to_name));
			store_path(dir, to_name, to, sizeof(to));
			return rename_files(ph, path, to) ? ST_OK : ST_NOT_FOUND;
		}
		case 0x13:      /* delete a file, or a folder with what it holds */
			return remove_files(ph, path) ? ST_OK : ST_NOT_FOUND;
		case 0x14:      /* create a folder; one that is there already is fine */
			if (file != NULL)
				return file->is_dir ? ST_OK : ST_FAILED;
			if (strrchr(path, '/') != NULL)
			{
				snprintf(parent, sizeof(parent), "%.*s", (int)(strrchr(path, '/') - path), path);
				if (!is_folder(ph, parent))
					return ST_NOT_FOUND;
			}
			add_file(ph, path, 1);
			return ST_OK;
		case 0x15:      /* write one part: whole size, offset, part */
		{
			unsigned total = read_u(r, 4);
			unsigned offset = read_u(r, 4);
			unsigned len = read_u(r, 2);
			if (r->bad || len > r->left || offset + len > total || !is_folder(ph, parent) || !name[0])
				return ST_FAILED;
			if (file != NULL && file->is_dir)
				return ST_FAILED;
			if (file == NULL)
				file = add_file(ph, path, 0);
			if (offset == 0 || file->len < offset + len)
			{
				file->data = realloc(file->data, total + 1);
				file->len = total;
			}
			memcpy(file->data + offset, r->p, len);
			file->mtime = time(NULL);
			return offset + len < total ? ST_MORE : ST_OK;
		}
		case 0x16:      /* read one part from the offset: whole size, part */
		{
			unsigned offset = read_u(r, 4);
			if (file == NULL || file->is_dir)
			{
				put_u(f, 0, 4);
				put_u(f, 0, 2);
				return ST_NOT_FOUND;
			}
			size_t len = offset < file->len ? file->len - offset : 0;
			if (len > PART_SIZE)
				len = PART_SIZE;
			put_u(f, file->len, 4);
			put_u(f, len, 2);
			buf_put(f, file->data + offset, len);
			return ST_OK;
		}
	}
	return ST_FAILED;
}

/* ------------------------------------------------------------------------------------------ */
/* Commands */

static void run_command(session *s, const unsigned char *data, size_t len)
{
	phone *ph = s->ph;
	app_state *a = s->app;
	unsigned char code = data[0], token = data[1];
	reader r = { data + 2, len - 2, 0 };
	buffer f = { 0 };
	buf_puts(&f, "");
	int status = ST_OK;
	switch (code)
	{
		case 0x01:      /* init session */
		case 0x04:      /* keep-alive */
			break;
		case 0x02:      /* end of session: AT commands again */
			reply(s, code, token, ST_OK, NULL);
			s->mode = MODE_AT;
			buf_free(&f);
			return;
		case 0x03:
			put_string(&f, ph->model);
			break;
		case 0x17:      /* storage: no memory card */
			put_u(&f, 0, 2);
			put_string(&f, "");
			break;
		case 0x18:      /* folder restrictions: none */
			put_u(&f, 0, 2);
			break;
		case 0x20:
			put_u(&f, (unsigned)ph->pb[1].size, 4);
			break;
		case 0x21:      /* groups: the phone keeps none */
		case 0x22:
		case 0x28:      /* speed dials: none */
		case 0x29:
			buf_byte(&f, 0);
			break;
		case 0x23:
			a->contact_cursor = 1;
			/* fall through */
		case 0x24:
			contact_record(ph, a, &f);
			break;
		case 0x25:
			a->contact_cursor = a->name_cursor = 1;
			break;
		case 0x26:
			a->name_cursor = 1;
			/* fall through */
		case 0x27:
			contact_name(ph, a, &f);
			break;
		case 0x2A:      /* contact photo: the phone keeps none */
			put_u(&f, 0, 4);
			put_u(&f, 0, 2);
			status = ST_NOT_FOUND;
			break;
		case 0x30:      /* add (SIM), create (ME) */
		case 0x31:
		case 0x32:      /* update (SIM), modify (ME) */
		case 0x33:
		{
			int id = (int)read_u(&r, 4), index = 0;
			pb_memory *mem = &ph->pb[code & 1];
			if (code >= 0x32 && (contact_memory(ph, id, &index) != mem || !mem->entries[index - 1].used))
			{
				status = ST_NOT_FOUND;
				break;
			}
			index = contact_store(ph, mem, index, &r);
			if (index <= 0)
				status = index == 0 ? ST_FULL : ST_FAILED;
			if (code < 0x32)
				put_u(&f, index > 0 ? (unsigned)(index | (code & 1 ? ME_ID_FLAG : 0)) : 0xFFFFFFFF, 4);
			break;
		}
		case 0x34:      /* delete (SIM), remove (ME) */
		case 0x35:
		{
			int index;
			pb_memory *mem = contact_memory(ph, (int)read_u(&r, 4), &index);
			if (mem == NULL || !mem->entries[index - 1].used)
				status = ST_NOT_FOUND;
			else
				pb_clear(ph, mem, index);
			break;
		}
		default:
			if (code >= 0x10 && code <= 0x16)
				status = file_command(s, code, &r, &f);
			else
				status = ST_FAILED;
			break;
	}
	reply(s, code, token, status, &f);
	buf_free(&f);
}

/* Takes the frames received so far; a frame that is too short or fails its CRC gets no reply. */
void app_input(session *s)
{
	while (s->mode == MODE_APP)
	{
		unsigned char *end = memchr(s->in.data, 0x7E, s->in.len);
		if (end == NULL)
			return;
		size_t n = (size_t)(end - s->in.data);
		buffer frame = { 0 };
		for (size_t i = 0; i < n; i++)
		{
			unsigned char b = s->in.data[i];
			if (b == 0x7D && i + 1 < n)
				b = s->in.data[++i] ^ 0x20;
			else if ((b == '\r' || b == '\n') && frame.len == 0)
				continue;
			buf_byte(&frame, b);
		}
		buf_consume(&s->in, n + 1);
		if (frame.len >= 4 && crc16(frame.data, frame.len - 2) ==
			(frame.data[frame.len - 2] | (frame.data[frame.len - 1] << 8)))
			run_command(s, frame.data, frame.len - 2);
		buf_free(&frame);
	}
}

/* The AT commands of this file (after "AT$"); 0 when the command is not one of them. */
int app_at_command(session *s, const char *command)
{
	int *mode = &usb_mode[s->ph - phones];
	if (strcasecmp(command, "LGAPP=1") == 0)
	{
		if (s->app == NULL)
			s->app = calloc(1, sizeof(app_state));
		buf_puts(&s->out, "\r\nOK\r\n");
		s->mode = MODE_APP;
		return 1;
	}
	if (strcasecmp(command, "USBMODE=?") == 0)
		buf_puts(&s->out, "\r\n$USBMODE: (0,1)\r\n\r\nOK\r\n");
	else if (strcasecmp(command, "USBMODE?") == 0)
		buf_printf(&s->out, "\r\n$USBMODE: %d\r\n\r\nOK\r\n", *mode);
	else if (strcasecmp(command, "USBMODE=0") == 0 || strcasecmp(command, "USBMODE=1") == 0)
	{
		*mode = command[8] - '0';
		buf_puts(&s->out, "\r\nOK\r\n");
	}
	else
		return 0;
	return 1;
}

void app_free(session *s)
{
	free(s->app);
	s->app = NULL;
}
