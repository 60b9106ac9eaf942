/*
 * Stand-in phone, first contents: reads the plain text file that describes the stand-in phones
 * (standin-phone.txt beside libserialportLib.so, or the file named by STANDIN_PHONE_FILE) once
 * per run. What the program then gives the phones stays in memory until the process ends.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#include "phone.h"

phone phones[MAX_PHONES];
int phone_count;

static char *trim(char *text)
{
	while (*text == ' ' || *text == '\t')
		text++;
	size_t n = strlen(text);
	while (n > 0 && (text[n - 1] == ' ' || text[n - 1] == '\t' || text[n - 1] == '\r' || text[n - 1] == '\n'))
		text[--n] = 0;
	return text;
}

/* Splits "a,b,c" into at most count fields; the last field keeps any further commas. */
static int split(char *text, char **fields, int count)
{
	int n = 0;
	while (n < count - 1)
	{
		fields[n++] = text;
		char *comma = strchr(text, ',');
		if (comma == NULL)
			return n;
		*comma = 0;
		text = comma + 1;
	}
	fields[n++] = text;
	return n;
}

static void phone_defaults(phone *ph)
{
	memset(ph, 0, sizeof(*ph));
	snprintf(ph->pin, sizeof(ph->pin), "0000");
	snprintf(ph->puk, sizeof(ph->puk), "12345678");
	snprintf(ph->pin2, sizeof(ph->pin2), "0000");
	snprintf(ph->puk2, sizeof(ph->puk2), "12345678");
	ph->rssi = 20;
	ph->ber = 99;
	ph->battery = 100;
	ph->smsc_type = 145;
	ph->clvl = 3;
	snprintf(ph->pb[0].name, 3, "SM");
	snprintf(ph->pb[1].name, 3, "ME");
	snprintf(ph->sms[0].name, 3, "SM");
	snprintf(ph->sms[1].name, 3, "ME");
	ph->pb[0].size = 250;
	ph->pb[1].size = 500;
	ph->sms[0].size = 30;
	ph->sms[1].size = 100;
}

static void allocate(phone *ph)
{
	for (int m = 0; m < 2; m++)
	{
		if (ph->pb[m].entries == NULL)
			ph->pb[m].entries = calloc((size_t)ph->pb[m].size, sizeof(pb_entry));
		if (ph->sms[m].slots == NULL)
			ph->sms[m].slots = calloc((size_t)ph->sms[m].size, sizeof(sms_slot));
	}
	if (ph->calendar == NULL && ph->calendar_size > 0)
		ph->calendar = calloc((size_t)ph->calendar_size, sizeof(cal_entry));
}

static int memory_of(const char *name)
{
	return strcasecmp(name, "ME") == 0 ? 1 : 0;
}

static void add_port(phone *ph, char *value)
{
	char *f[5] = { 0 };
	int n = split(value, f, 5);
	if (n < 4 || ph->port_count == MAX_PORTS)
		return;
	port_def *port = &ph->ports[ph->port_count++];
	port->id = atoi(trim(f[0]));
	const char *transport = trim(f[1]);
	port->transport = strcasecmp(transport, "serial") == 0 ? TRANSPORT_SERIAL :
		strcasecmp(transport, "raw") == 0 ? TRANSPORT_RAW :
		strcasecmp(transport, "btsocket") == 0 ? TRANSPORT_BTSOCKET : TRANSPORT_USB;
	port->protocol = strcasecmp(trim(f[2]), "obex") == 0 ? PROTOCOL_OBEX : PROTOCOL_AT;
	char *caps = trim(f[3]);
	for (char *save, *c = strtok_r(caps, "+", &save); c != NULL; c = strtok_r(NULL, "+", &save))
	{
		port->caps |= strcasecmp(c, "ras") == 0 ? CAPS_RAS : strcasecmp(c, "obex") == 0 ? CAPS_OBEX :
			strcasecmp(c, "at") == 0 ? CAPS_ATCMDS : 0;
	}
	if (n > 4)
		snprintf(port->path, sizeof(port->path), "%s", trim(f[4]));
	port->at.echo = 1;
	port->at.verbose = 1;
}

static void add_phonebook(phone *ph, char *value)
{
	char *f[4];
	if (split(value, f, 4) < 4)
		return;
	allocate(ph);
	pb_memory *mem = &ph->pb[memory_of(trim(f[0]))];
	int index = atoi(trim(f[1]));
	const char *number = trim(f[2]);
	if (index >= 1 && index <= mem->size)
		pb_set(ph, mem, index, number, number[0] == '+' ? 145 : 129, trim(f[3]));
}

static void add_sms(phone *ph, char *value)
{
	static const char *states[] = { "REC UNREAD", "REC READ", "STO UNSENT", "STO SENT" };
	char *f[6];
	if (split(value, f, 6) < 6)
		return;
	allocate(ph);
	sms_memory *mem = &ph->sms[memory_of(trim(f[0]))];
	int index = atoi(trim(f[1]));
	int stat = -1;
	for (int i = 0; i < 4; i++)
	{
		if (strcasecmp(trim(f[2]), states[i]) == 0)
			stat = i;
	}
	if (index < 1 || index > mem->size || stat < 0)
		return;
	sms_slot *slot = &mem->slots[index - 1];
	const char *number = trim(f[3]);
	/* the time stamp is written "yy/MM/dd hh:mm:ss+zz" in the file */
	char scts[32];
	snprintf(scts, sizeof(scts), "%s", trim(f[4]));
	char *space = strchr(scts, ' ');
	if (space != NULL)
		*space = ',';
	int len = stat <= 1 ? sms_deliver_pdu(ph, number, scts, trim(f[5]), slot->pdu) :
		sms_submit_pdu(ph, number, number[0] == '+' ? 145 : 129, trim(f[5]), slot->pdu);
	if (len > 0)
	{
		slot->used = 1;
		slot->stat = stat;
		slot->pdu_len = len;
	}
}

static void add_calendar(phone *ph, char *value)
{
	char *f[5];
	if (split(value, f, 5) < 5)
		return;
	allocate(ph);
	cal_set(ph, atoi(trim(f[0])), trim(f[4]), trim(f[1]), atoi(trim(f[2])), atoi(trim(f[3])));
}

static void add_file(phone *ph, char *value, int is_dir)
{
	char *f[2] = { value, "" };
	if (!is_dir)
		split(value, f, 2);
	char path[512];
	snprintf(path, sizeof(path), "%s", trim(f[0]));
	/* parent folders first */
	for (char *slash = strchr(path, '/'); ; slash = strchr(slash + 1, '/'))
	{
		if (slash != NULL)
			*slash = 0;
		int exists = 0;
		for (obex_file *o = ph->files; o != NULL; o = o->next)
			exists |= strcmp(o->path, path) == 0;
		if (!exists)
		{
			obex_file *o = calloc(1, sizeof(obex_file));
			o->path = strdup(path);
			o->is_dir = slash != NULL || is_dir;
			o->mtime = time(NULL);
			if (!o->is_dir)
			{
				const char *text = trim(f[1]);
				o->len = strlen(text);
				o->data = (unsigned char *)strdup(text);
			}
			obex_file **tail = &ph->files;
			while (*tail != NULL)
				tail = &(*tail)->next;
			*tail = o;
		}
		if (slash == NULL)
			break;
		*slash = '/';
	}
}

static void set_key(phone *ph, const char *key, char *value)
{
	if (strcmp(key, "manufacturer") == 0)
		snprintf(ph->manufacturer, sizeof(ph->manufacturer), "%s", value);
	else if (strcmp(key, "model") == 0)
		snprintf(ph->model, sizeof(ph->model), "%s", value);
	else if (strcmp(key, "revision") == 0)
		snprintf(ph->revision, sizeof(ph->revision), "%s", value);
	else if (strcmp(key, "imei") == 0)
		ph->imei = atoll(value);
	else if (strcmp(key, "imsi") == 0)
		snprintf(ph->imsi, sizeof(ph->imsi), "%s", value);
	else if (strcmp(key, "msisdn") == 0)
		snprintf(ph->msisdn, sizeof(ph->msisdn), "%s", value);
	else if (strcmp(key, "bluetooth") == 0)
	{
		unsigned int m[6] = { 0 };
		sscanf(value, "%x:%x:%x:%x:%x:%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]);
		for (int i = 0; i < 6; i++)
			ph->mac[i] = (unsigned char)m[i];
	}
	else if (strcmp(key, "port") == 0)
		add_port(ph, value);
	else if (strcmp(key, "pin") == 0)
		snprintf(ph->pin, sizeof(ph->pin), "%s", value);
	else if (strcmp(key, "puk") == 0)
		snprintf(ph->puk, sizeof(ph->puk), "%s", value);
	else if (strcmp(key, "pin2") == 0)
		snprintf(ph->pin2, sizeof(ph->pin2), "%s", value);
	else if (strcmp(key, "puk2") == 0)
		snprintf(ph->puk2, sizeof(ph->puk2), "%s", value);
	else if (strcmp(key, "pin_enabled") == 0)
		ph->pin_enabled = atoi(value) != 0;
	else if (strcmp(key, "operator") == 0)
		snprintf(ph->operator_name, sizeof(ph->operator_name), "%s", value);
	else if (strcmp(key, "operator_numeric") == 0)
		snprintf(ph->operator_numeric, sizeof(ph->operator_numeric), "%s", value);
	else if (strcmp(key, "signal") == 0)
		ph->rssi = atoi(value);
	else if (strcmp(key, "battery") == 0)
		ph->battery = atoi(value);
	else if (strcmp(key, "smsc") == 0)
		snprintf(ph->smsc, sizeof(ph->smsc), "%s", value);
	else if (strcmp(key, "sim_phonebook_size") == 0)
		ph->pb[0].size = atoi(value);
	else if (strcmp(key, "phone_phonebook_size") == 0)
		ph->pb[1].size = atoi(value);
	else if (strcmp(key, "sim_sms_size") == 0)
		ph->sms[0].size = atoi(value);
	else if (strcmp(key, "phone_sms_size") == 0)
		ph->sms[1].size = atoi(value);
	else if (strcmp(key, "phonebook") == 0)
		add_phonebook(ph, value);
	else if (strcmp(key, "sms") == 0)
		add_sms(ph, value);
	else if (strcmp(key, "calendar_size") == 0)
		ph->calendar_size = atoi(value);
	else if (strcmp(key, "calendar") == 0)
		add_calendar(ph, value);
	else if (strcmp(key, "folder") == 0)
		add_file(ph, value, 1);
	else if (strcmp(key, "file") == 0)
		add_file(ph, value, 0);
	else if (strcmp(key, "sync_category") == 0 && ph->sync_category_count < MAX_SYNC_CATEGORIES)
	{
		char *f[2] = { value, "100" };
		split(value, f, 2);
		sync_category *cat = &ph->sync_categories[ph->sync_category_count++];
		snprintf(cat->name, sizeof(cat->name), "%s", trim(f[0]));
		cat->max = atoi(trim(f[1]));
	}
	else if (strcmp(key, "sync") == 0)
	{
		char *f[3];
		if (split(value, f, 3) == 3)
			sync_add(ph, trim(f[0]), trim(f[1]), trim(f[2]));
	}
}

static void file_path(char *out, size_t size)
{
	const char *env = getenv("STANDIN_PHONE_FILE");
	if (env != NULL && *env)
	{
		snprintf(out, size, "%s", env);
		return;
	}
	Dl_info info;
	out[0] = 0;
	if (dladdr((void *)file_path, &info) && info.dli_fname != NULL)
	{
		const char *slash = strrchr(info.dli_fname, '/');
		if (slash != NULL)
			snprintf(out, size, "%.*s/", (int)(slash - info.dli_fname), info.dli_fname);
	}
	strncat(out, "standin-phone.txt", size - strlen(out) - 1);
}

void phones_load(void)
{
	char path[1024];
	file_path(path, sizeof(path));
	FILE *f = fopen(path, "r");
	if (f == NULL)
	{
		phone_log(1, "Stand-in phone file %s not found: no device", path);
		return;
	}
	char line[2048];
	phone *ph = NULL;
	while (fgets(line, sizeof(line), f) != NULL)
	{
		char *text = trim(line);
		if (*text == 0 || *text == '#')
			continue;
		if (strcmp(text, "[phone]") == 0)
		{
			if (phone_count == MAX_PHONES)
				break;
			ph = &phones[phone_count++];
			phone_defaults(ph);
			continue;
		}
		char *equal = strchr(text, '=');
		if (ph == NULL || equal == NULL)
			continue;
		*equal = 0;
		set_key(ph, trim(text), trim(equal + 1));
	}
	fclose(f);
	for (int i = 0; i < phone_count; i++)
	{
		allocate(&phones[i]);
		phones[i].sim_state = phones[i].pin_enabled ? SIM_PIN : SIM_READY;
		phones[i].pin_tries = phones[i].pin2_tries = 3;
		phones[i].puk_tries = phones[i].puk2_tries = 10;
	}
}
