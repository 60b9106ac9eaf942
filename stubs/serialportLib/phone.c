/*
 * Stand-in phone, AT side: a small simulated GSM phone that answers, over the serial channel the
 * product's code opens through serialportLib, the AT commands that code sends (identity, SIM PIN,
 * phonebook, SMS, calls, signal, battery, operator, clock, the organiser of a phone that has one,
 * +CPROT to switch to OBEX, $LGAPP to the application mode of appmode.c, and the sync commands
 * AT+KPS... of syncat.c on a phone with sync categories), and rings when the stand-in network
 * calls it. It follows 3GPP TS 27.007 / 27.005 and V.250 for what it answers; anything else gets
 * ERROR.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#include "phone.h"

/* ------------------------------------------------------------------------------------------ */
/* Buffers and UTF-8 */

void buf_put(buffer *b, const void *data, size_t len)
{
	if (b->len + len + 1 > b->cap)
	{
		size_t cap = b->cap ? b->cap : 256;
		while (cap < b->len + len + 1)
			cap *= 2;
		b->data = realloc(b->data, cap);
		b->cap = cap;
	}
	if (len > 0)
		memcpy(b->data + b->len, data, len);
	b->len += len;
	b->data[b->len] = 0;
}

void buf_puts(buffer *b, const char *text)
{
	buf_put(b, text, strlen(text));
}

void buf_byte(buffer *b, unsigned char c)
{
	buf_put(b, &c, 1);
}

void buf_printf(buffer *b, const char *format, ...)
{
	char text[2048];
	va_list list;
	va_start(list, format);
	int n = vsnprintf(text, sizeof(text), format, list);
	va_end(list);
	buf_put(b, text, n < (int)sizeof(text) ? (size_t)n : sizeof(text) - 1);
}

void buf_consume(buffer *b, size_t len)
{
	if (len >= b->len)
		b->len = 0;
	else
	{
		memmove(b->data, b->data + len, b->len - len);
		b->len -= len;
	}
	if (b->data != NULL)
		b->data[b->len] = 0;
}

void buf_free(buffer *b)
{
	free(b->data);
	b->data = NULL;
	b->len = b->cap = 0;
}

int utf8_decode(const char **p)
{
	const unsigned char *s = (const unsigned char *)*p;
	int c = s[0];
	int n = 0;
	if (c < 0x80)
		n = 0;
	else if ((c & 0xE0) == 0xC0)
	{
		c &= 0x1F;
		n = 1;
	}
	else if ((c & 0xF0) == 0xE0)
	{
		c &= 0x0F;
		n = 2;
	}
	else if ((c & 0xF8) == 0xF0)
	{
		c &= 0x07;
		n = 3;
	}
	else
	{
		(*p)++;
		return '?';
	}
	s++;
	for (int i = 0; i < n; i++)
	{
		if ((s[i] & 0xC0) != 0x80)
		{
			*p = (const char *)(s + i);
			return '?';
		}
		c = (c << 6) | (s[i] & 0x3F);
	}
	*p = (const char *)(s + n);
	return c;
}

void utf8_encode(buffer *b, int c)
{
	unsigned char t[4];
	if (c < 0x80)
		buf_byte(b, (unsigned char)c);
	else if (c < 0x800)
	{
		t[0] = (unsigned char)(0xC0 | (c >> 6));
		t[1] = (unsigned char)(0x80 | (c & 0x3F));
		buf_put(b, t, 2);
	}
	else if (c < 0x10000)
	{
		t[0] = (unsigned char)(0xE0 | (c >> 12));
		t[1] = (unsigned char)(0x80 | ((c >> 6) & 0x3F));
		t[2] = (unsigned char)(0x80 | (c & 0x3F));
		buf_put(b, t, 3);
	}
	else
	{
		t[0] = (unsigned char)(0xF0 | (c >> 18));
		t[1] = (unsigned char)(0x80 | ((c >> 12) & 0x3F));
		t[2] = (unsigned char)(0x80 | ((c >> 6) & 0x3F));
		t[3] = (unsigned char)(0x80 | (c & 0x3F));
		buf_put(b, t, 4);
	}
}

static int utf8_length(const char *text)
{
	int n = 0;
	while (*text)
	{
		utf8_decode(&text);
		n++;
	}
	return n;
}

/* ------------------------------------------------------------------------------------------ */
/* TE character set (AT+CSCS) */

/* Writes UTF-8 text in the port's character set. In "GSM" a 0x00 ('@') is written as is. */
static void te_encode(session *s, const char *text, buffer *out)
{
	const char *p = text;
	while (*p)
	{
		int c = utf8_decode(&p);
		switch (s->port->at.charset)
		{
			case CS_UTF8:
				utf8_encode(out, c);
				break;
			case CS_UCS2:
				buf_printf(out, "%04X", c > 0xFFFF ? '?' : c);
				break;
			case CS_IRA:
				buf_byte(out, c < 0x80 ? (unsigned char)c : '?');
				break;
			case CS_8859:
				buf_byte(out, c < 0x100 ? (unsigned char)c : '?');
				break;
			default:
			{
				unsigned char g[2];
				int n = gsm_from_unicode(c, g);
				if (n == 0)
					buf_byte(out, '?');
				else
					buf_put(out, g, (size_t)n);
				break;
			}
		}
	}
}

static int hex_value(int c)
{
	if (c >= '0' && c <= '9')
		return c - '0';
	if (c >= 'A' && c <= 'F')
		return c - 'A' + 10;
	if (c >= 'a' && c <= 'f')
		return c - 'a' + 10;
	return -1;
}

/* Reads text in the port's character set into UTF-8; 0x80 stands for a GSM '@' (0x00) on the line. */
static int te_decode(session *s, const char *text, size_t len, buffer *out)
{
	const unsigned char *p = (const unsigned char *)text;
	size_t i = 0;
	while (i < len)
	{
		switch (s->port->at.charset)
		{
			case CS_UTF8:
				buf_byte(out, p[i++]);
				break;
			case CS_UCS2:
			{
				if (i + 4 > len)
					return 0;
				int c = 0;
				for (int k = 0; k < 4; k++)
				{
					int h = hex_value(p[i + k]);
					if (h < 0)
						return 0;
					c = c * 16 + h;
				}
				utf8_encode(out, c);
				i += 4;
				break;
			}
			case CS_IRA:
			case CS_8859:
				utf8_encode(out, p[i++]);
				break;
			default:
			{
				unsigned char g[2];
				int used;
				g[0] = p[i] == 0x80 ? 0 : p[i];
				g[1] = i + 1 < len ? p[i + 1] : 0;
				utf8_encode(out, gsm_to_unicode(g, i + 1 < len ? 2 : 1, &used));
				i += (size_t)used;
				break;
			}
		}
	}
	return 1;
}

/* ------------------------------------------------------------------------------------------ */
/* Replies */

static const char *result_text[] = { "OK", "CONNECT", "RING", "NO CARRIER", "ERROR" };

static void reply_line(session *s, const char *text)
{
	if (s->port->at.verbose)
		buf_puts(&s->out, "\r\n");
	buf_puts(&s->out, text);
	buf_puts(&s->out, "\r\n");
}

void reply_info(session *s, const char *format, ...)
{
	char text[1024];
	va_list list;
	va_start(list, format);
	vsnprintf(text, sizeof(text), format, list);
	va_end(list);
	reply_line(s, text);
}

/* 0 OK, 1 CONNECT, 2 RING, 3 NO CARRIER, 4 ERROR */
void reply_result(session *s, int code)
{
	if (s->port->at.quiet)
		return;
	if (s->port->at.verbose)
		reply_line(s, result_text[code]);
	else
		buf_printf(&s->out, "%d\r", code);
}

static const char *cme_text(int code)
{
	switch (code)
	{
		case 3: return "operation not allowed";
		case 4: return "operation not supported";
		case 10: return "SIM not inserted";
		case 11: return "SIM PIN required";
		case 12: return "SIM PUK required";
		case 13: return "SIM failure";
		case 16: return "incorrect password";
		case 20: return "memory full";
		case 21: return "invalid index";
		case 22: return "not found";
		case 24: return "text string too long";
		case 26: return "dial string too long";
		case 27: return "invalid characters in dial string";
		case 30: return "no network service";
		default: return "unknown";
	}
}

void reply_error(session *s, const char *kind, int code)
{
	if (s->port->at.quiet)
		return;
	if (s->port->at.cmee == 0)
		reply_result(s, 4);
	else if (s->port->at.cmee == 2 && kind[2] == 'E')
		reply_info(s, "+%s ERROR: %s", kind, cme_text(code));
	else
		reply_info(s, "+%s ERROR: %d", kind, code);
}

/* ------------------------------------------------------------------------------------------ */
/* Arguments */

/* Splits "a,"b,c",,d" into values; quoted values keep their commas. Returns 0 on a bad quote. */
static int parse_args(const char *text, args *a)
{
	memset(a, 0, sizeof(*a));
	const char *p = text;
	if (*p == 0)
		return 1;
	while (a->count < MAX_ARGS)
	{
		char *v = a->value[a->count];
		size_t n = 0;
		while (*p == ' ')
			p++;
		if (*p == '"')
		{
			a->quoted[a->count] = 1;
			p++;
			while (*p && *p != '"')
			{
				if (n < sizeof(a->value[0]) - 1)
					v[n++] = *p;
				p++;
			}
			if (*p != '"')
				return 0;
			p++;
			while (*p == ' ')
				p++;
		}
		else
		{
			while (*p && *p != ',')
			{
				if (n < sizeof(a->value[0]) - 1)
					v[n++] = *p;
				p++;
			}
			while (n > 0 && v[n - 1] == ' ')
				n--;
		}
		v[n] = 0;
		a->count++;
		if (*p == 0)
			return 1;
		if (*p != ',')
			return 0;
		p++;
	}
	return 1;
}

static int arg_present(const command *c, int i)
{
	return i < c->a.count && (c->a.quoted[i] || c->a.value[i][0] != 0);
}

/* Integer argument i, or the default when absent; -1 when it is not a number */
static int arg_int(const command *c, int i, int def)
{
	if (!arg_present(c, i))
		return def;
	const char *v = c->a.value[i];
	if (!*v)
		return -1;
	for (const char *p = v; *p; p++)
	{
		if (!isdigit((unsigned char)*p))
			return -1;
	}
	return atoi(v);
}

static int valid_number(const char *number)
{
	if (strlen(number) > PB_NUMBER_LEN)
		return 0;
	for (const char *p = number; *p; p++)
	{
		if (!strchr("0123456789+*#pwPW", *p))
			return 0;
	}
	return 1;
}

/* ------------------------------------------------------------------------------------------ */
/* Phonebook */

void pb_changed(phone *ph, int luid, char kind)
{
	if (ph->change_count == ph->change_cap)
	{
		ph->change_cap = ph->change_cap ? ph->change_cap * 2 : 64;
		ph->changes = realloc(ph->changes, sizeof(change) * (size_t)ph->change_cap);
	}
	ph->cc++;
	ph->changes[ph->change_count].cc = ph->cc;
	ph->changes[ph->change_count].kind = kind;
	ph->changes[ph->change_count].luid = luid;
	ph->change_count++;
}

/* Stores an entry at index (1-based); a phone-memory entry keeps its IrMC id when overwritten. */
int pb_set(phone *ph, pb_memory *mem, int index, const char *number, int type, const char *name)
{
	pb_entry *e = &mem->entries[index - 1];
	snprintf(e->number, sizeof(e->number), "%s", number);
	e->type = type;
	snprintf(e->name, sizeof(e->name), "%s", name);
	free(e->vcard);
	e->vcard = NULL;
	if (mem == &ph->pb[1])
	{
		if (!e->used || e->luid == 0)
			e->luid = ++ph->next_luid;
		pb_changed(ph, e->luid, 'M');
	}
	e->used = 1;
	return index;
}

void pb_clear(phone *ph, pb_memory *mem, int index)
{
	pb_entry *e = &mem->entries[index - 1];
	if (!e->used)
		return;
	if (mem == &ph->pb[1])
		pb_changed(ph, e->luid, 'H');
	free(e->vcard);
	memset(e, 0, sizeof(*e));
}

static int pb_used(pb_memory *mem)
{
	int n = 0;
	for (int i = 0; i < mem->size; i++)
		n += mem->entries[i].used;
	return n;
}

static int memory_index(const char *name)
{
	if (strcasecmp(name, "SM") == 0)
		return 0;
	if (strcasecmp(name, "ME") == 0)
		return 1;
	return -1;
}

static int sim_error(phone *ph)
{
	switch (ph->sim_state)
	{
		case SIM_PIN: return 11;
		case SIM_PUK: return 12;
		case SIM_BLOCKED: return 13;
		default: return 0;
	}
}

static int name_max(int memory)
{
	return memory == 0 ? 18 : PB_NAME_LEN;
}

static int cmd_cpbs(session *s, command *c)
{
	at_state *at = &s->port->at;
	if (c->type == 't')
	{
		reply_info(s, "+CPBS: (\"SM\",\"ME\")");
		return RES_OK;
	}
	if ((c->error = sim_error(s->ph)) != 0)
		return RES_CME;
	if (c->type == 'r')
	{
		pb_memory *mem = &s->ph->pb[at->cpbs];
		reply_info(s, "+CPBS: \"%s\",%d,%d", mem->name, pb_used(mem), mem->size);
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	int m = memory_index(c->a.value[0]);
	if (m < 0)
	{
		c->error = 3;
		return RES_CME;
	}
	at->cpbs = m;
	return RES_OK;
}

static void pb_reply_entry(session *s, int index, pb_entry *e)
{
	buffer name = { 0 };
	te_encode(s, e->name, &name);
	buffer line = { 0 };
	if (s->port->at.verbose)
		buf_puts(&line, "\r\n");
	buf_printf(&line, "+CPBR: %d,\"%s\",%d,\"", index, e->number, e->type);
	buf_put(&line, name.data, name.len);
	buf_puts(&line, "\"\r\n");
	buf_put(&s->out, line.data, line.len);
	buf_free(&line);
	buf_free(&name);
}

static int cmd_cpbr(session *s, command *c)
{
	pb_memory *mem = &s->ph->pb[s->port->at.cpbs];
	if ((c->error = sim_error(s->ph)) != 0)
		return RES_CME;
	if (c->type == 't')
	{
		reply_info(s, "+CPBR: (1-%d),%d,%d", mem->size, PB_NUMBER_LEN, name_max(s->port->at.cpbs));
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	int first = arg_int(c, 0, -1);
	int last = arg_int(c, 1, first);
	if (first < 1 || first > mem->size || last < first || last > mem->size)
	{
		c->error = 21;
		return RES_CME;
	}
	for (int i = first; i <= last; i++)
	{
		if (mem->entries[i - 1].used)
			pb_reply_entry(s, i, &mem->entries[i - 1]);
	}
	return RES_OK;
}

static int cmd_cpbw(session *s, command *c)
{
	phone *ph = s->ph;
	int m = s->port->at.cpbs;
	pb_memory *mem = &ph->pb[m];
	if ((c->error = sim_error(ph)) != 0)
		return RES_CME;
	if (c->type == 't')
	{
		reply_info(s, "+CPBW: (1-%d),%d,(129,145),%d", mem->size, PB_NUMBER_LEN, name_max(m));
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	int index = arg_int(c, 0, 0);
	if (index < 0 || index > mem->size)
	{
		c->error = 21;
		return RES_CME;
	}
	if (!arg_present(c, 1))
	{
		if (index == 0)
			return RES_ERROR;
		pb_clear(ph, mem, index);
		return RES_OK;
	}
	const char *number = c->a.value[1];
	if (!valid_number(number))
	{
		c->error = strlen(number) > PB_NUMBER_LEN ? 26 : 27;
		return RES_CME;
	}
	int type = arg_int(c, 2, number[0] == '+' ? 145 : 129);
	buffer name = { 0 };
	buf_puts(&name, "");
	if (arg_present(c, 3) && !te_decode(s, c->a.value[3], strlen(c->a.value[3]), &name))
	{
		buf_free(&name);
		return RES_ERROR;
	}
	if (utf8_length((const char *)name.data) > name_max(m))
	{
		buf_free(&name);
		c->error = 24;
		return RES_CME;
	}
	int automatic = index == 0;
	if (automatic)
	{
		for (int i = 1; i <= mem->size && index == 0; i++)
		{
			if (!mem->entries[i - 1].used)
				index = i;
		}
		if (index == 0)
		{
			buf_free(&name);
			c->error = 20;
			return RES_CME;
		}
	}
	pb_set(ph, mem, index, number, type, (const char *)name.data);
	buf_free(&name);
	if (automatic)
		reply_info(s, "+CPBW: %d", index);
	return RES_OK;
}

/* ------------------------------------------------------------------------------------------ */
/* SIM */

static int cmd_cpin(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
		return RES_OK;
	if (c->type == 'r')
	{
		static const char *states[] = { "READY", "SIM PIN", "SIM PUK" };
		if (ph->sim_state == SIM_BLOCKED)
		{
			c->error = 13;
			return RES_CME;
		}
		reply_info(s, "+CPIN: %s", states[ph->sim_state]);
		return RES_OK;
	}
	if (c->type != 's' || !arg_present(c, 0))
		return RES_ERROR;
	const char *code = c->a.value[0];
	switch (ph->sim_state)
	{
		case SIM_PIN:
			if (strcmp(code, ph->pin) == 0)
			{
				ph->sim_state = SIM_READY;
				ph->pin_tries = 3;
				return RES_OK;
			}
			if (--ph->pin_tries <= 0)
				ph->sim_state = SIM_PUK;
			c->error = 16;
			return RES_CME;
		case SIM_PUK:
			if (!arg_present(c, 1))
			{
				c->error = 12;
				return RES_CME;
			}
			if (strcmp(code, ph->puk) == 0)
			{
				snprintf(ph->pin, sizeof(ph->pin), "%s", c->a.value[1]);
				ph->sim_state = SIM_READY;
				ph->pin_tries = 3;
				ph->puk_tries = 10;
				return RES_OK;
			}
			if (--ph->puk_tries <= 0)
				ph->sim_state = SIM_BLOCKED;
			c->error = 16;
			return RES_CME;
		case SIM_BLOCKED:
			c->error = 13;
			return RES_CME;
		default:
			c->error = 3;
			return RES_CME;
	}
}

/* Checks PIN (or PIN2) and counts a wrong one; a third wrong PIN asks for the PUK. */
static int check_pin(phone *ph, int pin2, const char *code)
{
	if (strcmp(code, pin2 ? ph->pin2 : ph->pin) == 0)
	{
		if (pin2)
			ph->pin2_tries = 3;
		else
			ph->pin_tries = 3;
		return 1;
	}
	if (pin2)
		ph->pin2_tries--;
	else if (--ph->pin_tries <= 0)
		ph->sim_state = SIM_PUK;
	return 0;
}

static int cmd_clck(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
	{
		reply_info(s, "+CLCK: (\"SC\")");
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	if (strcasecmp(c->a.value[0], "SC") != 0)
	{
		c->error = 4;
		return RES_CME;
	}
	if ((c->error = sim_error(ph)) != 0)
		return RES_CME;
	int mode = arg_int(c, 1, -1);
	if (mode == 2)
	{
		reply_info(s, "+CLCK: %d", ph->pin_enabled);
		return RES_OK;
	}
	if ((mode != 0 && mode != 1) || !arg_present(c, 2))
		return RES_ERROR;
	if (!check_pin(ph, 0, c->a.value[2]))
	{
		c->error = 16;
		return RES_CME;
	}
	ph->pin_enabled = mode;
	return RES_OK;
}

static int cmd_cpwd(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
	{
		reply_info(s, "+CPWD: (\"SC\",8),(\"P2\",8)");
		return RES_OK;
	}
	if (c->type != 's' || !arg_present(c, 1) || !arg_present(c, 2))
		return RES_ERROR;
	int pin2 = strcasecmp(c->a.value[0], "P2") == 0;
	if (!pin2 && strcasecmp(c->a.value[0], "SC") != 0)
	{
		c->error = 4;
		return RES_CME;
	}
	if ((c->error = sim_error(ph)) != 0)
		return RES_CME;
	const char *fresh = c->a.value[2];
	size_t n = strlen(fresh);
	if (n < 4 || n > 8 || strspn(fresh, "0123456789") != n)
		return RES_ERROR;
	if (!pin2 && !ph->pin_enabled)
	{
		c->error = 3;
		return RES_CME;
	}
	if (!check_pin(ph, pin2, c->a.value[1]))
	{
		c->error = 16;
		return RES_CME;
	}
	snprintf(pin2 ? ph->pin2 : ph->pin, sizeof(ph->pin), "%s", fresh);
	return RES_OK;
}

/* ------------------------------------------------------------------------------------------ */
/* SMS */

static const char *sms_stat_text[] = { "REC UNREAD", "REC READ", "STO UNSENT", "STO SENT", "ALL" };

static int sms_stat_from_text(const char *text)
{
	for (int i = 0; i < 5; i++)
	{
		if (strcasecmp(text, sms_stat_text[i]) == 0)
			return i;
	}
	return -1;
}

static int sms_used(sms_memory *mem)
{
	int n = 0;
	for (int i = 0; i < mem->size; i++)
		n += mem->slots[i].used;
	return n;
}

static int sms_ready(session *s, command *c)
{
	int e = sim_error(s->ph);
	if (e == 0)
		return 1;
	c->error = e == 11 ? 311 : e == 12 ? 316 : 310;
	return 0;
}

static int cmd_cmgf(session *s, command *c)
{
	if (c->type == 't')
		reply_info(s, "+CMGF: (0,1)");
	else if (c->type == 'r')
		reply_info(s, "+CMGF: %d", s->port->at.cmgf);
	else if (c->type == 's')
	{
		int v = arg_int(c, 0, -1);
		if (v != 0 && v != 1)
			return RES_ERROR;
		s->port->at.cmgf = v;
	}
	else
		return RES_ERROR;
	return RES_OK;
}

static int cmd_csca(session *s, command *c)
{
	phone *ph = s->ph;
	if (!sms_ready(s, c))
		return RES_CMS;
	if (c->type == 't')
		return RES_OK;
	if (c->type == 'r')
	{
		reply_info(s, "+CSCA: \"%s\",%d", ph->smsc, ph->smsc_type);
		return RES_OK;
	}
	if (c->type != 's' || !valid_number(c->a.value[0]))
		return RES_ERROR;
	snprintf(ph->smsc, sizeof(ph->smsc), "%s", c->a.value[0]);
	ph->smsc_type = arg_int(c, 1, ph->smsc[0] == '+' ? 145 : 129);
	return RES_OK;
}

static int cmd_cpms(session *s, command *c)
{
	phone *ph = s->ph;
	at_state *at = &s->port->at;
	if (!sms_ready(s, c))
		return RES_CMS;
	if (c->type == 't')
	{
		reply_info(s, "+CPMS: (\"SM\",\"ME\"),(\"SM\",\"ME\"),(\"SM\",\"ME\")");
		return RES_OK;
	}
	if (c->type == 'r')
	{
		sms_memory *m0 = &ph->sms[at->cpms[0]];
		sms_memory *m1 = &ph->sms[at->cpms[1]];
		sms_memory *m2 = &ph->sms[at->cpms[2]];
		reply_info(s, "+CPMS: \"%s\",%d,%d,\"%s\",%d,%d,\"%s\",%d,%d", m0->name, sms_used(m0), m0->size,
			m1->name, sms_used(m1), m1->size, m2->name, sms_used(m2), m2->size);
		return RES_OK;
	}
	if (c->type != 's' || c->a.count < 1 || c->a.count > 3)
		return RES_ERROR;
	int chosen[3] = { at->cpms[0], at->cpms[1], at->cpms[2] };
	for (int i = 0; i < c->a.count; i++)
	{
		if (!arg_present(c, i))
			continue;
		chosen[i] = memory_index(c->a.value[i]);
		if (chosen[i] < 0)
		{
			c->error = 302;
			return RES_CMS;
		}
	}
	memcpy(at->cpms, chosen, sizeof(chosen));
	reply_info(s, "+CPMS: %d,%d,%d,%d,%d,%d", sms_used(&ph->sms[chosen[0]]), ph->sms[chosen[0]].size,
		sms_used(&ph->sms[chosen[1]]), ph->sms[chosen[1]].size, sms_used(&ph->sms[chosen[2]]), ph->sms[chosen[2]].size);
	return RES_OK;
}

/* Writes the header and body lines of one stored message, for +CMGL or +CMGR. */
static void sms_reply(session *s, const char *prefix, int index, sms_slot *slot)
{
	buffer line = { 0 };
	if (s->port->at.verbose)
		buf_puts(&line, "\r\n");
	int offset = sms_tpdu_offset(slot->pdu, slot->pdu_len);
	if (s->port->at.cmgf == 0)
	{
		if (index > 0)
			buf_printf(&line, "%s: %d,%d,,%d\r\n", prefix, index, slot->stat, slot->pdu_len - offset);
		else
			buf_printf(&line, "%s: %d,,%d\r\n", prefix, slot->stat, slot->pdu_len - offset);
		for (int i = 0; i < slot->pdu_len; i++)
			buf_printf(&line, "%02X", slot->pdu[i]);
		buf_puts(&line, "\r\n");
	}
	else
	{
		char number[PB_NUMBER_LEN + 1];
		char scts[32];
		int type;
		buffer text = { 0 };
		buf_puts(&text, "");
		sms_decode(slot->pdu, slot->pdu_len, number, sizeof(number), &type, scts, sizeof(scts), &text);
		buf_printf(&line, "%s: ", prefix);
		if (index > 0)
			buf_printf(&line, "%d,", index);
		buf_printf(&line, "\"%s\",\"%s\",", sms_stat_text[slot->stat], number);
		if (scts[0])
			buf_printf(&line, ",\"%s\"", scts);
		buf_puts(&line, "\r\n");
		te_encode(s, (const char *)text.data, &line);
		buf_puts(&line, "\r\n");
		buf_free(&text);
	}
	buf_put(&s->out, line.data, line.len);
	buf_free(&line);
}

static int cmd_cmgl(session *s, command *c)
{
	at_state *at = &s->port->at;
	sms_memory *mem = &s->ph->sms[at->cpms[0]];
	if (!sms_ready(s, c))
		return RES_CMS;
	if (c->type == 't')
	{
		if (at->cmgf == 0)
			reply_info(s, "+CMGL: (0-4)");
		else
			reply_info(s, "+CMGL: (\"REC UNREAD\",\"REC READ\",\"STO UNSENT\",\"STO SENT\",\"ALL\")");
		return RES_OK;
	}
	int stat = 0;
	if (c->type == 's')
		stat = at->cmgf == 0 ? arg_int(c, 0, 0) : sms_stat_from_text(c->a.value[0]);
	else if (c->type != 'x')
		return RES_ERROR;
	if (stat < 0 || stat > 4)
	{
		c->error = at->cmgf == 0 ? 304 : 305;
		return RES_CMS;
	}
	for (int i = 0; i < mem->size; i++)
	{
		sms_slot *slot = &mem->slots[i];
		if (slot->used && (stat == 4 || slot->stat == stat))
		{
			sms_reply(s, "+CMGL", i + 1, slot);
			if (slot->stat == 0)
				slot->stat = 1;
		}
	}
	return RES_OK;
}

static int cmd_cmgr(session *s, command *c)
{
	sms_memory *mem = &s->ph->sms[s->port->at.cpms[0]];
	if (!sms_ready(s, c))
		return RES_CMS;
	if (c->type == 't')
		return RES_OK;
	int index = c->type == 's' ? arg_int(c, 0, -1) : -1;
	if (index < 1 || index > mem->size)
	{
		c->error = 321;
		return RES_CMS;
	}
	sms_slot *slot = &mem->slots[index - 1];
	if (slot->used)
	{
		sms_reply(s, "+CMGR", 0, slot);
		if (slot->stat == 0)
			slot->stat = 1;
	}
	return RES_OK;
}

static int cmd_cmgd(session *s, command *c)
{
	sms_memory *mem = &s->ph->sms[s->port->at.cpms[0]];
	if (!sms_ready(s, c))
		return RES_CMS;
	if (c->type == 't')
	{
		reply_info(s, "+CMGD: (1-%d),(0-4)", mem->size);
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	int index = arg_int(c, 0, 0);
	int flag = arg_int(c, 1, 0);
	if (flag < 0 || flag > 4 || index < 0 || index > mem->size || (flag == 0 && index == 0))
	{
		c->error = 321;
		return RES_CMS;
	}
	for (int i = 0; i < mem->size; i++)
	{
		sms_slot *slot = &mem->slots[i];
		int drop = flag == 0 ? i == index - 1 :
			flag == 1 ? slot->stat == 1 :
			flag == 2 ? slot->stat == 1 || slot->stat == 3 :
			flag == 3 ? slot->stat != 0 : 1;
		if (drop)
			memset(slot, 0, sizeof(*slot));
	}
	return RES_OK;
}

static int sms_send_reference(phone *ph)
{
	ph->next_mr = (ph->next_mr + 1) & 0xFF;
	return ph->next_mr;
}

static int cmd_cmss(session *s, command *c)
{
	sms_memory *mem = &s->ph->sms[s->port->at.cpms[1]];
	if (!sms_ready(s, c))
		return RES_CMS;
	if (c->type == 't')
		return RES_OK;
	int index = c->type == 's' ? arg_int(c, 0, -1) : -1;
	if (index < 1 || index > mem->size || !mem->slots[index - 1].used)
	{
		c->error = 321;
		return RES_CMS;
	}
	sms_slot *slot = &mem->slots[index - 1];
	if (slot->pdu[0] == 0 && !s->ph->smsc[0])
	{
		c->error = 330;
		return RES_CMS;
	}
	if (slot->stat == 2)
		slot->stat = 3;
	reply_info(s, "+CMSS: %d", sms_send_reference(s->ph));
	return RES_OK;
}

/* AT+CMGS / AT+CMGW: checks the parameters, then prompts for the message. */
static int cmd_sms_entry(session *s, command *c, int send)
{
	at_state *at = &s->port->at;
	if (!sms_ready(s, c))
		return RES_CMS;
	if (c->type == 't')
		return RES_OK;
	s->sms_send = send;
	s->sms_stat = send ? 3 : 2;
	s->sms_number[0] = 0;
	s->sms_type = 129;
	if (at->cmgf == 0)
	{
		if (c->type != 's')
			return RES_ERROR;
		s->sms_pdu_len = arg_int(c, 0, -1);
		if (!send && arg_present(c, 1))
			s->sms_stat = arg_int(c, 1, 2);
		if (s->sms_pdu_len < 1 || s->sms_pdu_len > SMS_PDU_MAX - 12 || s->sms_stat < 0 || s->sms_stat > 3)
		{
			c->error = 304;
			return RES_CMS;
		}
	}
	else
	{
		if (c->type == 's')
		{
			if (!valid_number(c->a.value[0]))
			{
				c->error = 305;
				return RES_CMS;
			}
			snprintf(s->sms_number, sizeof(s->sms_number), "%s", c->a.value[0]);
			s->sms_type = arg_int(c, 1, s->sms_number[0] == '+' ? 145 : 129);
			if (!send && arg_present(c, 2))
				s->sms_stat = sms_stat_from_text(c->a.value[2]);
		}
		else if (c->type != 'x' || send)
			return RES_ERROR;
		if (s->sms_stat < 0 || s->sms_stat > 3)
		{
			c->error = 305;
			return RES_CMS;
		}
	}
	s->mode = MODE_SMS_INPUT;
	buf_puts(&s->out, "\r\n> ");
	return RES_DONE;
}

/* Ends an SMS entry with the text or PDU typed after the prompt. */
static void sms_entry_done(session *s, const unsigned char *data, size_t len)
{
	phone *ph = s->ph;
	at_state *at = &s->port->at;
	unsigned char pdu[SMS_PDU_MAX];
	int pdu_len = 0;
	s->mode = MODE_AT;
	if (at->cmgf == 0)
	{
		if (len % 2 != 0 || len / 2 > SMS_PDU_MAX)
		{
			reply_error(s, "CMS", 304);
			return;
		}
		for (size_t i = 0; i < len; i += 2)
		{
			int h = hex_value(data[i]);
			int l = hex_value(data[i + 1]);
			if (h < 0 || l < 0)
			{
				reply_error(s, "CMS", 304);
				return;
			}
			pdu[pdu_len++] = (unsigned char)(h * 16 + l);
		}
		int offset = sms_tpdu_offset(pdu, pdu_len);
		buffer check = { 0 };
		char number[PB_NUMBER_LEN + 1];
		char scts[32];
		int type;
		int ok = offset >= 0 && pdu_len - offset == s->sms_pdu_len &&
			sms_decode(pdu, pdu_len, number, sizeof(number), &type, scts, sizeof(scts), &check);
		buf_free(&check);
		if (!ok)
		{
			reply_error(s, "CMS", 304);
			return;
		}
	}
	else
	{
		buffer text = { 0 };
		buf_puts(&text, "");
		if (!te_decode(s, (const char *)data, len, &text))
		{
			buf_free(&text);
			reply_error(s, "CMS", 305);
			return;
		}
		if (s->sms_stat <= 1)
		{
			time_t now = time(NULL) + ph->clock_offset + ph->time_zone * 900;
			struct tm t;
			char scts[32];
			gmtime_r(&now, &t);
			snprintf(scts, sizeof(scts), "%02d/%02d/%02d,%02d:%02d:%02d%+03d", t.tm_year % 100, t.tm_mon + 1,
				t.tm_mday, t.tm_hour, t.tm_min, t.tm_sec, ph->time_zone);
			pdu_len = sms_deliver_pdu(ph, s->sms_number, scts, (const char *)text.data, pdu);
		}
		else
			pdu_len = sms_submit_pdu(ph, s->sms_number, s->sms_type, (const char *)text.data, pdu);
		buf_free(&text);
		if (pdu_len <= 0)
		{
			reply_error(s, "CMS", 305);
			return;
		}
	}
	if (s->sms_send)
	{
		if (pdu[0] == 0 && !ph->smsc[0])
		{
			reply_error(s, "CMS", 330);
			return;
		}
		reply_info(s, "+CMGS: %d", sms_send_reference(ph));
		reply_result(s, 0);
		return;
	}
	sms_memory *mem = &ph->sms[at->cpms[1]];
	for (int i = 0; i < mem->size; i++)
	{
		sms_slot *slot = &mem->slots[i];
		if (!slot->used)
		{
			slot->used = 1;
			slot->stat = s->sms_stat;
			memcpy(slot->pdu, pdu, (size_t)pdu_len);
			slot->pdu_len = pdu_len;
			reply_info(s, "+CMGW: %d", i + 1);
			reply_result(s, 0);
			return;
		}
	}
	reply_error(s, "CMS", 322);
}

/* ------------------------------------------------------------------------------------------ */
/* Calls */

static int active_calls(phone *ph, int stat)
{
	int n = 0;
	for (int i = 0; i < MAX_CALLS; i++)
		n += ph->calls[i].used && ph->calls[i].stat == stat;
	return n;
}

static void set_calls(phone *ph, int from, int to)
{
	for (int i = 0; i < MAX_CALLS; i++)
	{
		if (ph->calls[i].used && ph->calls[i].stat == from)
			ph->calls[i].stat = to;
	}
}

static void release_calls(phone *ph, int stat)
{
	for (int i = 0; i < MAX_CALLS; i++)
	{
		if (ph->calls[i].used && (stat < 0 || ph->calls[i].stat == stat))
			memset(&ph->calls[i], 0, sizeof(call));
	}
}

/* ATD<number>; places a voice call, which the stand-in network answers at once. */
static int cmd_dial(session *s, command *c, const char *text)
{
	phone *ph = s->ph;
	char number[PB_NUMBER_LEN + 2];
	size_t n = strlen(text);
	int voice = n > 0 && text[n - 1] == ';';
	if (voice)
		n--;
	if (n == 0 || n > PB_NUMBER_LEN)
	{
		c->error = n == 0 ? 27 : 26;
		return RES_CME;
	}
	memcpy(number, text, n);
	number[n] = 0;
	if (!valid_number(number))
	{
		c->error = 27;
		return RES_CME;
	}
	if (!voice)
	{
		reply_result(s, 3);
		return RES_DONE;
	}
	if ((c->error = sim_error(ph)) != 0)
		return RES_CME;
	if (ph->cops_mode == 2)
	{
		c->error = 30;
		return RES_CME;
	}
	for (int i = 0; i < MAX_CALLS; i++)
	{
		if (!ph->calls[i].used)
		{
			set_calls(ph, 0, 1);
			ph->calls[i].used = 1;
			ph->calls[i].dir = 0;
			ph->calls[i].stat = 0;
			snprintf(ph->calls[i].number, sizeof(ph->calls[i].number), "%s", number);
			ph->calls[i].type = number[0] == '+' ? 145 : 129;
			return RES_OK;
		}
	}
	c->error = 3;
	return RES_CME;
}

/* The network calls the phone: the call comes in, or waits beside the calls in progress. */
int phone_incoming_call(phone *ph, const char *number)
{
	int busy = 0;
	if (!valid_number(number) || sim_error(ph) != 0 || ph->cops_mode == 2)
		return 0;
	for (int i = 0; i < MAX_CALLS; i++)
	{
		/* one caller at a time gets through; another hears busy */
		if (ph->calls[i].used && (ph->calls[i].stat == 4 || ph->calls[i].stat == 5))
			return 0;
		busy |= ph->calls[i].used;
	}
	for (int i = 0; i < MAX_CALLS; i++)
	{
		if (!ph->calls[i].used)
		{
			ph->calls[i].used = 1;
			ph->calls[i].dir = 1;
			ph->calls[i].stat = busy ? 5 : 4;
			snprintf(ph->calls[i].number, sizeof(ph->calls[i].number), "%s", number);
			ph->calls[i].type = number[0] == '+' ? 145 : 129;
			return 1;
		}
	}
	return 0;
}

/* RING on a port in command mode, while a call comes in */
void phone_ring(session *s)
{
	if (s->mode == MODE_AT)
		reply_result(s, 2);
}

/* ATA: the incoming call becomes active */
static int answer_call(phone *ph)
{
	for (int i = 0; i < MAX_CALLS; i++)
	{
		if (ph->calls[i].used && ph->calls[i].stat == 4)
		{
			ph->calls[i].stat = 0;
			return 1;
		}
	}
	return 0;
}

static int cmd_clcc(session *s, command *c)
{
	if (c->type == 't')
		return RES_OK;
	if (c->type != 'x')
		return RES_ERROR;
	int mpty = active_calls(s->ph, 0) > 1;
	for (int i = 0; i < MAX_CALLS; i++)
	{
		call *k = &s->ph->calls[i];
		if (k->used)
			reply_info(s, "+CLCC: %d,%d,%d,0,%d,\"%s\",%d", i + 1, k->dir, k->stat, mpty && k->stat == 0, k->number, k->type);
	}
	return RES_OK;
}

static int cmd_chld(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
	{
		reply_info(s, "+CHLD: (0,1,1x,2,2x,3)");
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	const char *v = c->a.value[0];
	int action = v[0] - '0';
	int id = v[0] && v[1] ? atoi(v + 1) : 0;
	if (action < 0 || action > 3 || (id != 0 && (id > MAX_CALLS || !ph->calls[id - 1].used)))
	{
		c->error = 3;
		return RES_CME;
	}
	/* a waiting call is "the other call" of CHLD=1 and 2, and what CHLD=0 turns away */
	int waiting = active_calls(ph, 5) > 0;
	switch (action)
	{
		case 0:
			release_calls(ph, waiting ? 5 : 1);
			break;
		case 1:
			if (id != 0)
				memset(&ph->calls[id - 1], 0, sizeof(call));
			else
			{
				release_calls(ph, 0);
				set_calls(ph, waiting ? 5 : 1, 0);
			}
			break;
		case 2:
			if (id != 0)
			{
				set_calls(ph, 0, 1);
				ph->calls[id - 1].stat = 0;
			}
			else if (waiting)
			{
				set_calls(ph, 0, 1);
				set_calls(ph, 5, 0);
			}
			else
			{
				set_calls(ph, 0, 2);
				set_calls(ph, 1, 0);
				set_calls(ph, 2, 1);
			}
			break;
		default:
			set_calls(ph, 1, 0);
			break;
	}
	return RES_OK;
}

static int cmd_vts(session *s, command *c)
{
	if (c->type == 't')
	{
		reply_info(s, "+VTS: (0-9,#,*,A-D)");
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	if (active_calls(s->ph, 0) == 0)
	{
		c->error = 3;
		return RES_CME;
	}
	for (const char *p = c->a.value[0]; *p; p++)
	{
		if (!strchr("0123456789#*ABCDabcd", *p))
			return RES_ERROR;
	}
	return RES_OK;
}

static int cmd_ccfc(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
	{
		reply_info(s, "+CCFC: (0-5)");
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	if ((c->error = sim_error(ph)) != 0)
		return RES_CME;
	int reason = arg_int(c, 0, -1);
	int mode = arg_int(c, 1, -1);
	if (reason < 0 || reason > 5 || mode < 0 || mode > 4)
		return RES_ERROR;
	int first = reason == 4 ? 0 : reason == 5 ? 1 : reason;
	int last = reason >= 4 ? 3 : reason;
	if (mode == 2)
	{
		if (reason >= 4)
		{
			c->error = 3;
			return RES_CME;
		}
		forwarding *f = &ph->ccfc[reason];
		if (!f->active)
			reply_info(s, "+CCFC: 0,7");
		else if (reason == 2)
			reply_info(s, "+CCFC: 1,1,\"%s\",%d,,,%d", f->number, f->type, f->time);
		else
			reply_info(s, "+CCFC: 1,1,\"%s\",%d", f->number, f->type);
		return RES_OK;
	}
	if (mode == 3 && !valid_number(c->a.value[2]))
	{
		c->error = 27;
		return RES_CME;
	}
	for (int r = first; r <= last; r++)
	{
		forwarding *f = &ph->ccfc[r];
		switch (mode)
		{
			case 0:
				f->active = 0;
				break;
			case 1:
				if (!f->registered && !arg_present(c, 2))
				{
					c->error = 3;
					return RES_CME;
				}
				f->active = 1;
				break;
			default:
				if (mode == 4)
					memset(f, 0, sizeof(*f));
				break;
		}
		if ((mode == 1 || mode == 3) && arg_present(c, 2))
		{
			snprintf(f->number, sizeof(f->number), "%s", c->a.value[2]);
			f->type = arg_int(c, 3, f->number[0] == '+' ? 145 : 129);
			f->time = arg_int(c, 7, 20);
			f->registered = 1;
			f->active = 1;
		}
	}
	return RES_OK;
}

/* Small settings with one value: +CLIR, +CLVL, +CMUT, +CMEE, +CRC, +FCLASS */
static int cmd_value(session *s, command *c, int *value, int max, const char *range, int allow_eight)
{
	if (c->type == 't')
		reply_info(s, "+%s: %s", c->name, range);
	else if (c->type == 'r')
	{
		if (strcmp(c->name, "CLIR") == 0)
			reply_info(s, "+CLIR: %d,%d", *value, *value == 1 ? 3 : 4);
		else
			reply_info(s, "+%s: %d", c->name, *value);
	}
	else if (c->type == 's')
	{
		int v = arg_int(c, 0, 0);
		if ((v < 0 || v > max) && !(allow_eight && v == 8))
			return RES_ERROR;
		*value = v;
	}
	else
		return RES_ERROR;
	return RES_OK;
}

/* ------------------------------------------------------------------------------------------ */
/* Network, clock, identity */

static int cmd_cops(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
	{
		if ((c->error = sim_error(ph)) != 0)
			return RES_CME;
		reply_info(s, "+COPS: (2,\"%s\",\"%.8s\",\"%s\",0),,(0-4),(0-2)", ph->operator_name, ph->operator_name,
			ph->operator_numeric);
		return RES_OK;
	}
	if (c->type == 'r')
	{
		if (sim_error(ph) != 0 || ph->cops_mode == 2)
			reply_info(s, "+COPS: %d", ph->cops_mode);
		else if (ph->cops_format == 2)
			reply_info(s, "+COPS: %d,2,\"%s\",0", ph->cops_mode, ph->operator_numeric);
		else if (ph->cops_format == 1)
			reply_info(s, "+COPS: %d,1,\"%.8s\",0", ph->cops_mode, ph->operator_name);
		else
			reply_info(s, "+COPS: %d,0,\"%s\",0", ph->cops_mode, ph->operator_name);
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	int mode = arg_int(c, 0, -1);
	int format = arg_int(c, 1, ph->cops_format);
	if (mode < 0 || mode > 4 || format < 0 || format > 2)
		return RES_ERROR;
	if (mode == 1 || mode == 4)
	{
		const char *oper = c->a.value[2];
		int known = arg_present(c, 2) && (strcmp(oper, ph->operator_numeric) == 0 ||
			strcmp(oper, ph->operator_name) == 0 || strncmp(oper, ph->operator_name, 8) == 0);
		if (!known && mode == 1)
		{
			c->error = 30;
			return RES_CME;
		}
		mode = 1;
	}
	if (mode != 3 && (c->error = sim_error(ph)) != 0)
		return RES_CME;
	if (mode != 3)
		ph->cops_mode = mode;
	ph->cops_format = format;
	return RES_OK;
}

/* Registration on the network: home network once the SIM is open, unless deregistered */
static int cmd_creg(session *s, command *c)
{
	phone *ph = s->ph;
	at_state *at = &s->port->at;
	if (c->type == 't')
		reply_info(s, "+CREG: (0-2)");
	else if (c->type == 'r')
	{
		int stat = sim_error(ph) == 0 && ph->cops_mode != 2 ? 1 : 0;
		if (at->creg == 2 && stat == 1)
			reply_info(s, "+CREG: 2,1,\"00C3\",\"1A2B\"");
		else
			reply_info(s, "+CREG: %d,%d", at->creg, stat);
	}
	else if (c->type == 's')
	{
		int v = arg_int(c, 0, 0);
		if (v < 0 || v > 2)
			return RES_ERROR;
		at->creg = v;
	}
	else
		return RES_ERROR;
	return RES_OK;
}

static int cmd_cclk(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
		return RES_OK;
	if (c->type == 'r')
	{
		time_t now = time(NULL) + ph->clock_offset + ph->time_zone * 900;
		struct tm t;
		gmtime_r(&now, &t);
		reply_info(s, "+CCLK: \"%02d/%02d/%02d,%02d:%02d:%02d%+03d\"", t.tm_year % 100, t.tm_mon + 1, t.tm_mday,
			t.tm_hour, t.tm_min, t.tm_sec, ph->time_zone);
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	struct tm t;
	int zone = 0;
	char sign = '+';
	memset(&t, 0, sizeof(t));
	int n = sscanf(c->a.value[0], "%2d/%2d/%2d,%2d:%2d:%2d%c%2d", &t.tm_year, &t.tm_mon, &t.tm_mday, &t.tm_hour,
		&t.tm_min, &t.tm_sec, &sign, &zone);
	if (n != 6 && n != 8)
		return RES_ERROR;
	if ((sign != '+' && sign != '-') || t.tm_mon < 1 || t.tm_mon > 12 || t.tm_mday < 1 || t.tm_mday > 31 ||
		t.tm_hour > 23 || t.tm_min > 59 || t.tm_sec > 59 || zone > 48)
		return RES_ERROR;
	if (sign == '-')
		zone = -zone;
	t.tm_year += 100;
	t.tm_mon -= 1;
	ph->time_zone = n == 8 ? zone : 0;
	ph->clock_offset = (long)(timegm(&t) - ph->time_zone * 900 - time(NULL));
	return RES_OK;
}

static int cmd_identity(session *s, command *c, const char *value, int needs_sim)
{
	if (c->type == 't')
		return RES_OK;
	if (c->type != 'x')
		return RES_ERROR;
	if (needs_sim && (c->error = sim_error(s->ph)) != 0)
		return RES_CME;
	reply_info(s, "%s", value);
	return RES_OK;
}

static int cmd_cscs(session *s, command *c)
{
	static const char *names[] = { "GSM", "IRA", "UCS2", "UTF-8", "8859-1" };
	at_state *at = &s->port->at;
	if (c->type == 't')
		reply_info(s, "+CSCS: (\"GSM\",\"IRA\",\"UCS2\",\"UTF-8\",\"8859-1\")");
	else if (c->type == 'r')
		reply_info(s, "+CSCS: \"%s\"", names[at->charset]);
	else if (c->type == 's')
	{
		const char *v = c->a.value[0];
		int cs = -1;
		for (int i = 0; i < 5; i++)
		{
			if (strcasecmp(v, names[i]) == 0)
				cs = i;
		}
		if (strcasecmp(v, "UTF8") == 0)
			cs = CS_UTF8;
		if (cs < 0)
		{
			c->error = 4;
			return RES_CME;
		}
		at->charset = cs;
	}
	else
		return RES_ERROR;
	return RES_OK;
}

/* AT+CPROT=0 opens OBEX on this port; a DTR drop or the OBEX disconnect brings AT back. */
static int cmd_cprot(session *s, command *c)
{
	if (c->type == 't')
	{
		reply_info(s, "+CPROT: 0");
		return RES_OK;
	}
	if (c->type != 's' || arg_int(c, 0, -1) != 0 || (s->port->caps & CAPS_OBEX) == 0)
		return RES_ERROR;
	reply_result(s, 1);
	s->mode = MODE_OBEX;
	s->obex_from_at = 1;
	return RES_DONE;
}

/* ------------------------------------------------------------------------------------------ */
/* Organiser (AT+MDBL, AT+MDBR, AT+MDBW, AT+MDBWE) */

/* "HH:mm" */
static int valid_time(const char *t)
{
	return strlen(t) == 5 && isdigit((unsigned char)t[0]) && isdigit((unsigned char)t[1]) && t[2] == ':' &&
		isdigit((unsigned char)t[3]) && isdigit((unsigned char)t[4]) && atoi(t) < 24 && atoi(t + 3) < 60;
}

/* "MM-dd-yyyy" */
static int valid_date(const char *d)
{
	if (strlen(d) != 10 || d[2] != '-' || d[5] != '-')
		return 0;
	for (int i = 0; i < 10; i++)
	{
		if (i != 2 && i != 5 && !isdigit((unsigned char)d[i]))
			return 0;
	}
	int month = atoi(d);
	int day = atoi(d + 3);
	return month >= 1 && month <= 12 && day >= 1 && day <= 31;
}

static int cal_used(phone *ph)
{
	int n = 0;
	for (int i = 0; i < ph->calendar_size; i++)
		n += ph->calendar[i].used;
	return n;
}

/* First contents: date_time is "MM-dd-yyyy HH:mm"; returns 0 when a value does not fit. */
int cal_set(phone *ph, int index, const char *title, const char *date_time, int duration, int repeat)
{
	if (index < 0 || index >= ph->calendar_size || strlen(date_time) != 16 || utf8_length(title) > CAL_TITLE_LEN)
		return 0;
	cal_entry e = { 0 };
	e.used = 1;
	e.timed = 1;
	snprintf(e.title, sizeof(e.title), "%s", title);
	snprintf(e.start_date, sizeof(e.start_date), "%.10s", date_time);
	snprintf(e.start_time, sizeof(e.start_time), "%.5s", date_time + 11);
	snprintf(e.alarm_time, sizeof(e.alarm_time), "00:00");
	snprintf(e.alarm_date, sizeof(e.alarm_date), "00-00-2000");
	e.duration = duration;
	e.repeat = repeat;
	if (!valid_date(e.start_date) || !valid_time(e.start_time) || duration < 0 || repeat < 0 || repeat > 6)
		return 0;
	ph->calendar[index] = e;
	return 1;
}

/* AT+MDBL=<0|1>: the organiser is locked while the computer reads or writes it */
static int cmd_mdbl(session *s, command *c)
{
	int v = arg_int(c, 0, -1);
	if (c->type != 's' || v < 0 || v > 1)
		return RES_ERROR;
	s->ph->calendar_locked = v;
	return RES_OK;
}

/* AT+MDBR=? gives slots, used, title length (and no exceptions); AT+MDBR=<first>,<last> lists them */
static int cmd_mdbr(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type == 't')
	{
		reply_info(s, "+MDBR: %d,%d,%d,0,0", ph->calendar_size, cal_used(ph), CAL_TITLE_LEN);
		return RES_OK;
	}
	if (c->type != 's')
		return RES_ERROR;
	int first = arg_int(c, 0, -1);
	int last = arg_int(c, 1, first);
	if (first < 0 || last < first || last >= ph->calendar_size)
	{
		c->error = 21;
		return RES_CME;
	}
	for (int i = first; i <= last; i++)
	{
		cal_entry *e = &ph->calendar[i];
		if (!e->used)
			continue;
		buffer title = { 0 };
		te_encode(s, e->title, &title);
		buffer line = { 0 };
		if (s->port->at.verbose)
			buf_puts(&line, "\r\n");
		buf_printf(&line, "+MDBR: %d,\"", i);
		buf_put(&line, title.data, title.len);
		buf_printf(&line, "\",%d,%d,\"%s\",\"%s\",%d,\"%s\",\"%s\",%d\r\n", e->timed, e->alarm, e->start_time,
			e->start_date, e->duration, e->alarm_time, e->alarm_date, e->repeat);
		buf_put(&s->out, line.data, line.len);
		buf_free(&line);
		buf_free(&title);
	}
	return RES_OK;
}

/* AT+MDBW=<index>,"title",<timed>,<alarm>,"HH:mm","MM-dd-yyyy",<minutes>,"HH:mm","MM-dd-yyyy",<repeat> */
static int cmd_mdbw(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type != 's' || c->a.count != 10)
		return RES_ERROR;
	int index = arg_int(c, 0, -1);
	if (index < 0 || index >= ph->calendar_size)
	{
		c->error = 21;
		return RES_CME;
	}
	cal_entry e = { 0 };
	e.used = 1;
	e.timed = arg_int(c, 2, -1);
	e.alarm = arg_int(c, 3, -1);
	e.duration = arg_int(c, 6, -1);
	e.repeat = arg_int(c, 9, -1);
	snprintf(e.start_time, sizeof(e.start_time), "%s", c->a.value[4]);
	snprintf(e.start_date, sizeof(e.start_date), "%s", c->a.value[5]);
	snprintf(e.alarm_time, sizeof(e.alarm_time), "%s", c->a.value[7]);
	snprintf(e.alarm_date, sizeof(e.alarm_date), "%s", c->a.value[8]);
	if (e.timed < 0 || e.timed > 1 || e.alarm < 0 || e.alarm > 1 || e.duration < 0 || e.repeat < 0 || e.repeat > 6 ||
		strlen(c->a.value[4]) != 5 || !valid_time(e.start_time) || strlen(c->a.value[5]) != 10 || !valid_date(e.start_date) ||
		(e.alarm && (!valid_time(e.alarm_time) || !valid_date(e.alarm_date))))
	{
		return RES_ERROR;
	}
	buffer title = { 0 };
	buf_puts(&title, "");
	if (!te_decode(s, c->a.value[1], strlen(c->a.value[1]), &title))
	{
		buf_free(&title);
		return RES_ERROR;
	}
	if (utf8_length((const char *)title.data) > CAL_TITLE_LEN)
	{
		buf_free(&title);
		c->error = 24;
		return RES_CME;
	}
	snprintf(e.title, sizeof(e.title), "%s", (const char *)title.data);
	buf_free(&title);
	ph->calendar[index] = e;
	return RES_OK;
}

/* AT+MDBWE=<index>,0,0 empties a slot */
static int cmd_mdbwe(session *s, command *c)
{
	phone *ph = s->ph;
	if (c->type != 's')
		return RES_ERROR;
	int index = arg_int(c, 0, -1);
	if (index < 0 || index >= ph->calendar_size)
	{
		c->error = 21;
		return RES_CME;
	}
	memset(&ph->calendar[index], 0, sizeof(cal_entry));
	return RES_OK;
}


/* ------------------------------------------------------------------------------------------ */
/* Command line */

static int run_extended(session *s, command *c)
{
	phone *ph = s->ph;
	const char *n = c->name;
	if (strcmp(n, "CGMI") == 0) return cmd_identity(s, c, ph->manufacturer, 0);
	if (strcmp(n, "CGMM") == 0) return cmd_identity(s, c, ph->model, 0);
	if (strcmp(n, "CGMR") == 0) return cmd_identity(s, c, ph->revision, 0);
	if (strcmp(n, "CGSN") == 0)
	{
		char imei[24];
		snprintf(imei, sizeof(imei), "%015lld", ph->imei);
		return cmd_identity(s, c, imei, 0);
	}
	if (strcmp(n, "CIMI") == 0) return cmd_identity(s, c, ph->imsi, 1);
	if (strcmp(n, "CMEE") == 0) return cmd_value(s, c, &s->port->at.cmee, 2, "(0-2)", 0);
	if (strcmp(n, "CSCS") == 0) return cmd_cscs(s, c);
	if (strcmp(n, "IFC") == 0)
	{
		if (c->type == 'r')
			reply_info(s, "+IFC: 2,2");
		else if (c->type == 't')
			reply_info(s, "+IFC: (0-2),(0-2)");
		else if (c->type != 's' || arg_int(c, 0, 2) > 2 || arg_int(c, 1, 2) > 2)
			return RES_ERROR;
		return RES_OK;
	}
	if (strcmp(n, "FCLASS") == 0)
	{
		static int fclass;
		return cmd_value(s, c, &fclass, 0, "(0,8)", 1);
	}
	if (strcmp(n, "CRC") == 0)
	{
		static int crc;
		return cmd_value(s, c, &crc, 1, "(0,1)", 0);
	}
	if (strcmp(n, "CPIN") == 0) return cmd_cpin(s, c);
	if (strcmp(n, "CLCK") == 0) return cmd_clck(s, c);
	if (strcmp(n, "CPWD") == 0) return cmd_cpwd(s, c);
	if (strcmp(n, "CPBS") == 0) return cmd_cpbs(s, c);
	if (strcmp(n, "CPBR") == 0) return cmd_cpbr(s, c);
	if (strcmp(n, "CPBW") == 0) return cmd_cpbw(s, c);
	if (strcmp(n, "CMGF") == 0) return cmd_cmgf(s, c);
	if (strcmp(n, "CSCA") == 0) return cmd_csca(s, c);
	if (strcmp(n, "CPMS") == 0) return cmd_cpms(s, c);
	if (strcmp(n, "CMGL") == 0) return cmd_cmgl(s, c);
	if (strcmp(n, "CMGR") == 0) return cmd_cmgr(s, c);
	if (strcmp(n, "CMGD") == 0) return cmd_cmgd(s, c);
	if (strcmp(n, "CMSS") == 0) return cmd_cmss(s, c);
	if (strcmp(n, "CMGS") == 0) return cmd_sms_entry(s, c, 1);
	if (strcmp(n, "CMGW") == 0) return cmd_sms_entry(s, c, 0);
	if (strcmp(n, "CLCC") == 0) return cmd_clcc(s, c);
	if (strcmp(n, "CHLD") == 0) return cmd_chld(s, c);
	if (strcmp(n, "CHUP") == 0)
	{
		/* hangs up the calls in progress (active, dialling, alerting, incoming, waiting); held calls stay */
		if (c->type == 't')
			return RES_OK;
		if (c->type != 'x')
			return RES_ERROR;
		for (int stat = 0; stat <= 5; stat++)
		{
			if (stat != 1)
				release_calls(ph, stat);
		}
		return RES_OK;
	}
	if (strcmp(n, "VTS") == 0) return cmd_vts(s, c);
	if (strcmp(n, "CCFC") == 0) return cmd_ccfc(s, c);
	if (strcmp(n, "CLIR") == 0) return cmd_value(s, c, &ph->clir, 2, "(0-2)", 0);
	if (strcmp(n, "CLVL") == 0) return cmd_value(s, c, &ph->clvl, 5, "(0-5)", 0);
	if (strcmp(n, "CMUT") == 0) return cmd_value(s, c, &ph->cmut, 1, "(0,1)", 0);
	if (strcmp(n, "CKPD") == 0)
	{
		if (c->type == 't')
			return RES_OK;
		if (c->type != 's' || strspn(c->a.value[0], "0123456789#*<>CDEFLMPQSUVW^[]") != strlen(c->a.value[0]))
			return RES_ERROR;
		return RES_OK;
	}
	if (strcmp(n, "CSQ") == 0)
	{
		if (c->type == 't')
			reply_info(s, "+CSQ: (0-31,99),(0-7,99)");
		else if (c->type == 'x')
			reply_info(s, "+CSQ: %d,%d", ph->rssi, ph->ber);
		else
			return RES_ERROR;
		return RES_OK;
	}
	if (strcmp(n, "CBC") == 0)
	{
		if (c->type == 't')
			reply_info(s, "+CBC: (0-3),(0-100)");
		else if (c->type == 'x')
			reply_info(s, "+CBC: %d,%d", ph->bcs, ph->battery);
		else
			return RES_ERROR;
		return RES_OK;
	}
	if (strcmp(n, "COPS") == 0) return cmd_cops(s, c);
	if (strcmp(n, "CREG") == 0) return cmd_creg(s, c);
	if (strcmp(n, "CCLK") == 0) return cmd_cclk(s, c);
	if (strcmp(n, "CPROT") == 0) return cmd_cprot(s, c);
	if (strncmp(n, "MDB", 3) == 0 && ph->calendar_size == 0) return RES_ERROR;
	if (strcmp(n, "MDBL") == 0) return cmd_mdbl(s, c);
	if (strcmp(n, "MDBR") == 0) return cmd_mdbr(s, c);
	if (strcmp(n, "MDBW") == 0) return cmd_mdbw(s, c);
	if (strcmp(n, "MDBWE") == 0) return cmd_mdbwe(s, c);
	if (strncmp(n, "KPS", 3) == 0 && ph->sync_category_count > 0) return sync_command(s, c);
	return RES_ERROR;
}

static void at_defaults(at_state *at)
{
	at->echo = 1;
	at->quiet = 0;
	at->verbose = 1;
	at->cmee = 0;
}

/* Runs one command line (without "AT"); stops at the first command that fails. */
static void run_line(session *s, const char *line)
{
	at_state *at = &s->port->at;
	const char *p = line;
	int result = RES_OK;
	command c;
	while (*p && result == RES_OK)
	{
		memset(&c, 0, sizeof(c));
		char letter = (char)toupper((unsigned char)*p);
		if (*p == ';' || *p == ' ')
		{
			p++;
			continue;
		}
		if (*p == '+')
		{
			char name[16];
			size_t n = 0;
			p++;
			while (isalnum((unsigned char)*p) && n < sizeof(name) - 1)
				name[n++] = (char)toupper((unsigned char)*p++);
			name[n] = 0;
			c.name = name;
			if (p[0] == '=' && p[1] == '?')
			{
				c.type = 't';
				p += 2;
			}
			else if (*p == '?')
			{
				c.type = 'r';
				p++;
			}
			else if (*p == '=')
			{
				char value[1024];
				size_t k = 0;
				int quote = 0;
				c.type = 's';
				p++;
				while (*p && (quote || *p != ';'))
				{
					if (*p == '"')
						quote = !quote;
					if (k < sizeof(value) - 1)
						value[k++] = *p;
					p++;
				}
				value[k] = 0;
				if (!parse_args(value, &c.a))
				{
					result = RES_ERROR;
					break;
				}
			}
			else
				c.type = 'x';
			result = run_extended(s, &c);
			continue;
		}
		p++;
		if (letter == 'D')
		{
			result = cmd_dial(s, &c, p);
			break;
		}
		if (letter == '&')
		{
			letter = (char)toupper((unsigned char)*p);
			if (letter)
				p++;
			int v = (int)strtol(p, (char **)&p, 10);
			if (letter == 'F')
				at_defaults(at);
			else if (!((letter == 'K' && (v == 0 || v == 3 || v == 4)) || (letter == 'C' && v <= 1)))
				result = RES_ERROR;
			continue;
		}
		if (letter == 'S')
		{
			int reg = (int)strtol(p, (char **)&p, 10);
			if (*p == '?')
			{
				p++;
				reply_info(s, "%03d", reg == 0 ? 0 : reg == 3 ? 13 : reg == 4 ? 10 : 0);
			}
			else if (*p == '=')
			{
				p++;
				strtol(p, (char **)&p, 10);
				if (reg != 0)
					result = RES_ERROR;
			}
			else
				result = RES_ERROR;
			continue;
		}
		int v = (int)strtol(p, (char **)&p, 10);
		switch (letter)
		{
			case 'E': at->echo = v != 0; break;
			case 'Q': at->quiet = v != 0; break;
			case 'V': at->verbose = v != 0; break;
			case 'X': if (v > 4) result = RES_ERROR; break;
			case 'H': release_calls(s->ph, -1); break;
			case 'A':
				if (!answer_call(s->ph))
				{
					reply_result(s, 3);
					result = RES_DONE;
				}
				break;
			default: result = RES_ERROR; break;
		}
	}
	switch (result)
	{
		case RES_OK: reply_result(s, 0); break;
		case RES_ERROR: reply_result(s, 4); break;
		case RES_CME: reply_error(s, "CME", c.error); break;
		case RES_CMS: reply_error(s, "CMS", c.error); break;
		default: break;
	}
}

void phone_input(session *s, const unsigned char *data, size_t len)
{
	for (size_t i = 0; i < len; i++)
	{
		unsigned char b = data[i];
		if (s->mode == MODE_APP || s->mode == MODE_OBEX || s->mode == MODE_SYNC_DATA)
		{
			int mode = s->mode;
			buf_put(&s->in, data + i, len - i);
			if (mode == MODE_APP)
				app_input(s);
			else if (mode == MODE_OBEX)
				obex_input(s);
			else
				sync_input(s);
			if (s->mode == mode || s->in.len == 0)
				return;
			/* the mode ended: what follows is AT again */
			buffer rest = s->in;
			memset(&s->in, 0, sizeof(s->in));
			phone_input(s, rest.data, rest.len);
			buf_free(&rest);
			return;
		}
		if (s->port->at.echo)
			buf_byte(&s->out, b);
		if (s->mode == MODE_SMS_INPUT)
		{
			if (b == 0x1A)
			{
				buffer entry = s->in;
				memset(&s->in, 0, sizeof(s->in));
				sms_entry_done(s, entry.data, entry.len);
				buf_free(&entry);
			}
			else if (b == 0x1B)
			{
				buf_free(&s->in);
				s->mode = MODE_AT;
				reply_result(s, 0);
			}
			else if (b == 0x08)
			{
				if (s->in.len > 0)
					s->in.len--;
			}
			else if (b != '\r' && b != '\n')
				buf_byte(&s->in, b);
			continue;
		}
		if (b == '\r')
		{
			buffer line = s->in;
			memset(&s->in, 0, sizeof(s->in));
			if (line.len >= 3 && toupper(line.data[0]) == 'A' && toupper(line.data[1]) == 'T' && line.data[2] == '$')
			{
				if (!app_at_command(s, (const char *)line.data + 3))
					reply_result(s, 4);
			}
			else if (line.len >= 2 && toupper(line.data[0]) == 'A' && toupper(line.data[1]) == 'T')
				run_line(s, (const char *)line.data + 2);
			buf_free(&line);
		}
		else if (b == 0x08)
		{
			if (s->in.len > 0)
				s->in.len--;
		}
		else if (b == '\n' && s->in.len == 0)
			continue;
		else
			buf_byte(&s->in, b == 0 ? 0x80 : b);
	}
}

void phone_session_closed(session *s)
{
	obex_free(s);
	app_free(s);
}
