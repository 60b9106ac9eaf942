/*
 * Stand-in phone, SMS side: the SMS PDUs (3GPP TS 23.040) the stand-in phone keeps as a SIM
 * does, with the GSM 7-bit default alphabet (TS 23.038), so that PDU mode and text mode show
 * the same messages.
 */
#include <stdio.h>
#include <string.h>

#include "phone.h"

static const unsigned short gsm_basic[128] =
{
	0x0040, 0x00A3, 0x0024, 0x00A5, 0x00E8, 0x00E9, 0x00F9, 0x00EC, 0x00F2, 0x00C7, 0x000A, 0x00D8, 0x00F8, 0x000D, 0x00C5, 0x00E5,
	0x0394, 0x005F, 0x03A6, 0x0393, 0x039B, 0x03A9, 0x03A0, 0x03A8, 0x03A3, 0x0398, 0x039E, 0x001B, 0x00C6, 0x00E6, 0x00DF, 0x00C9,
	0x0020, 0x0021, 0x0022, 0x0023, 0x00A4, 0x0025, 0x0026, 0x0027, 0x0028, 0x0029, 0x002A, 0x002B, 0x002C, 0x002D, 0x002E, 0x002F,
	0x0030, 0x0031, 0x0032, 0x0033, 0x0034, 0x0035, 0x0036, 0x0037, 0x0038, 0x0039, 0x003A, 0x003B, 0x003C, 0x003D, 0x003E, 0x003F,
	0x00A1, 0x0041, 0x0042, 0x0043, 0x0044, 0x0045, 0x0046, 0x0047, 0x0048, 0x0049, 0x004A, 0x004B, 0x004C, 0x004D, 0x004E, 0x004F,
	0x0050, 0x0051, 0x0052, 0x0053, 0x0054, 0x0055, 0x0056, 0x0057, 0x0058, 0x0059, 0x005A, 0x00C4, 0x00D6, 0x00D1, 0x00DC, 0x00A7,
	0x00BF, 0x0061, 0x0062, 0x0063, 0x0064, 0x0065, 0x0066, 0x0067, 0x0068, 0x0069, 0x006A, 0x006B, 0x006C, 0x006D, 0x006E, 0x006F,
	0x0070, 0x0071, 0x0072, 0x0073, 0x0074, 0x0075, 0x0076, 0x0077, 0x0078, 0x0079, 0x007A, 0x00E4, 0x00F6, 0x00F1, 0x00FC, 0x00E0
};

/* Extension table, reached with the escape 0x1B */
static const unsigned short gsm_extension[][2] =
{
	{ 0x0A, 0x000C }, { 0x14, 0x005E }, { 0x28, 0x007B }, { 0x29, 0x007D }, { 0x2F, 0x005C },
	{ 0x3C, 0x005B }, { 0x3D, 0x007E }, { 0x3E, 0x005D }, { 0x40, 0x007C }, { 0x65, 0x20AC }
};

#define EXTENSION_COUNT (sizeof(gsm_extension) / sizeof(gsm_extension[0]))

/* GSM septets of one character: 1 or 2 (escape + code), or 0 when the alphabet lacks it */
int gsm_from_unicode(int c, unsigned char *out)
{
	for (int i = 0; i < 128; i++)
	{
		if (gsm_basic[i] == c && i != 0x1B)
		{
			out[0] = (unsigned char)i;
			return 1;
		}
	}
	for (size_t i = 0; i < EXTENSION_COUNT; i++)
	{
		if (gsm_extension[i][1] == c)
		{
			out[0] = 0x1B;
			out[1] = (unsigned char)gsm_extension[i][0];
			return 2;
		}
	}
	return 0;
}

int gsm_to_unicode(const unsigned char *in, int len, int *used)
{
	*used = 1;
	if (in[0] == 0x1B && len > 1)
	{
		*used = 2;
		for (size_t i = 0; i < EXTENSION_COUNT; i++)
		{
			if (gsm_extension[i][0] == in[1])
				return gsm_extension[i][1];
		}
		return ' ';
	}
	return gsm_basic[in[0] & 0x7F];
}

/* ------------------------------------------------------------------------------------------ */
/* Encoding */

/* Address field: digit count, type of number, semi-octets; returns the bytes written */
static int put_address(unsigned char *out, const char *number, int type, int smsc)
{
	const char *digits = number[0] == '+' ? number + 1 : number;
	int n = (int)strlen(digits);
	int bytes = (n + 1) / 2;
	if (n == 0)
	{
		out[0] = 0;
		if (smsc)
			return 1;
		out[1] = (unsigned char)type;
		return 2;
	}
	out[0] = (unsigned char)(smsc ? bytes + 1 : n);
	out[1] = (unsigned char)(number[0] == '+' ? 0x91 : type);
	for (int i = 0; i < bytes; i++)
	{
		int lo = digits[2 * i];
		int hi = 2 * i + 1 < n ? digits[2 * i + 1] : 0xF;
		lo = lo == '*' ? 0xA : lo == '#' ? 0xB : lo - '0';
		if (hi != 0xF)
			hi = hi == '*' ? 0xA : hi == '#' ? 0xB : hi - '0';
		out[2 + i] = (unsigned char)((lo & 0xF) | ((hi & 0xF) << 4));
	}
	return 2 + bytes;
}

/* User data: chooses the GSM alphabet when every character is in it, else UCS2 */
static int put_user_data(unsigned char *out, int room, const char *text, int *dcs)
{
	unsigned char septets[320];
	int n = 0;
	int gsm = 1;
	for (const char *p = text; *p && gsm;)
	{
		unsigned char g[2];
		int k = gsm_from_unicode(utf8_decode(&p), g);
		if (k == 0 || n + k > 160)
			gsm = 0;
		else
		{
			memcpy(septets + n, g, (size_t)k);
			n += k;
		}
	}
	if (gsm)
	{
		int bytes = (n * 7 + 7) / 8;
		if (bytes + 1 > room)
			return -1;
		*dcs = 0x00;
		out[0] = (unsigned char)n;
		memset(out + 1, 0, (size_t)bytes);
		for (int i = 0; i < n; i++)
		{
			int bit = i * 7;
			out[1 + bit / 8] |= (unsigned char)(septets[i] << (bit % 8));
			if (bit % 8 > 1)
				out[1 + bit / 8 + 1] |= (unsigned char)(septets[i] >> (8 - bit % 8));
		}
		return 1 + bytes;
	}
	int bytes = 0;
	*dcs = 0x08;
	for (const char *p = text; *p;)
	{
		int c = utf8_decode(&p);
		if (c > 0xFFFF)
			c = '?';
		if (bytes + 2 > 140 || bytes + 3 > room)
			return -1;
		out[1 + bytes++] = (unsigned char)(c >> 8);
		out[1 + bytes++] = (unsigned char)c;
	}
	out[0] = (unsigned char)bytes;
	return 1 + bytes;
}

static int bcd(int v)
{
	return ((v % 10) << 4) | (v / 10);
}

/* SMSC address of the phone (AT+CSCA), as it starts every stored PDU */
static int put_smsc(phone *ph, unsigned char *pdu)
{
	return put_address(pdu, ph->smsc, ph->smsc_type, 1);
}

/* SMS-DELIVER from number, with the time stamp "yy/MM/dd,hh:mm:ss+zz"; returns its length or -1 */
int sms_deliver_pdu(phone *ph, const char *number, const char *scts, const char *text, unsigned char *pdu)
{
	int y = 0, mo = 1, d = 1, h = 0, mi = 0, se = 0, zone = 0;
	sscanf(scts, "%d/%d/%d,%d:%d:%d%d", &y, &mo, &d, &h, &mi, &se, &zone);
	int n = put_smsc(ph, pdu);
	pdu[n++] = 0x04;
	n += put_address(pdu + n, number, 129, 0);
	pdu[n++] = 0x00;
	int dcs_at = n++;
	int stamp[6] = { y, mo, d, h, mi, se };
	for (int i = 0; i < 6; i++)
		pdu[n++] = (unsigned char)bcd(stamp[i]);
	pdu[n++] = (unsigned char)(bcd(zone < 0 ? -zone : zone) | (zone < 0 ? 0x08 : 0));
	int dcs;
	int k = put_user_data(pdu + n, SMS_PDU_MAX - n, text, &dcs);
	if (k < 0)
		return -1;
	pdu[dcs_at] = (unsigned char)dcs;
	return n + k;
}

/* SMS-SUBMIT to number, without validity period; returns its length or -1 */
int sms_submit_pdu(phone *ph, const char *number, int type, const char *text, unsigned char *pdu)
{
	int n = put_smsc(ph, pdu);
	pdu[n++] = 0x01;
	pdu[n++] = 0x00;
	n += put_address(pdu + n, number, type, 0);
	pdu[n++] = 0x00;
	int dcs_at = n++;
	int dcs;
	int k = put_user_data(pdu + n, SMS_PDU_MAX - n, text, &dcs);
	if (k < 0)
		return -1;
	pdu[dcs_at] = (unsigned char)dcs;
	return n + k;
}

/* ------------------------------------------------------------------------------------------ */
/* Decoding */

int sms_tpdu_offset(const unsigned char *pdu, int len)
{
	if (len < 1 || 1 + pdu[0] > len)
		return -1;
	return 1 + pdu[0];
}

static void unpack_septets(const unsigned char *data, int bytes, int skip_bits, int count, buffer *text)
{
	unsigned char septets[200];
	int n = 0;
	for (int i = 0; i < count && n < 200; i++)
	{
		int bit = skip_bits + i * 7;
		if (bit / 8 >= bytes)
			break;
		int v = data[bit / 8] >> (bit % 8);
		if (bit % 8 > 1 && bit / 8 + 1 < bytes)
			v |= data[bit / 8 + 1] << (8 - bit % 8);
		septets[n++] = (unsigned char)(v & 0x7F);
	}
	for (int i = 0; i < n;)
	{
		int used;
		utf8_encode(text, gsm_to_unicode(septets + i, n - i, &used));
		i += used;
	}
}

static int get_address(const unsigned char *p, int room, char *number, size_t size, int *type)
{
	if (room < 2)
		return -1;
	int digits = p[0];
	int bytes = (digits + 1) / 2;
	if (2 + bytes > room)
		return -1;
	*type = p[1];
	buffer b = { 0 };
	if ((p[1] & 0x70) == 0x50)
		unpack_septets(p + 2, bytes, 0, digits * 4 / 7, &b);
	else
	{
		if (p[1] == 0x91)
			buf_byte(&b, '+');
		for (int i = 0; i < digits; i++)
		{
			int v = (p[2 + i / 2] >> ((i % 2) * 4)) & 0xF;
			buf_byte(&b, (unsigned char)("0123456789*#abc"[v < 15 ? v : 0]));
		}
	}
	snprintf(number, size, "%s", b.data != NULL ? (const char *)b.data : "");
	buf_free(&b);
	return 2 + bytes;
}

static int unbcd(int v)
{
	return (v & 0x0F) * 10 + (v >> 4);
}

/*
 * Reads an SMS-DELIVER or SMS-SUBMIT (with its SMSC address in front): the other party, the time
 * stamp of a DELIVER ("" for a SUBMIT) and the text. Returns 0 for a PDU it cannot read.
 */
int sms_decode(const unsigned char *pdu, int len, char *number, size_t number_size, int *type,
	char *scts, size_t scts_size, buffer *text)
{
	int p = sms_tpdu_offset(pdu, len);
	number[0] = 0;
	scts[0] = 0;
	if (p < 0 || p >= len)
		return 0;
	int fo = pdu[p++];
	int mti = fo & 3;
	if (mti == 1)
	{
		if (p >= len)
			return 0;
		p++;
	}
	else if (mti != 0)
		return 0;
	int n = get_address(pdu + p, len - p, number, number_size, type);
	if (n < 0 || p + n + 2 > len)
		return 0;
	p += n;
	p++;
	int dcs = pdu[p++];
	if (mti == 0)
	{
		if (p + 7 > len)
			return 0;
		const unsigned char *t = pdu + p;
		int zone = (t[6] & 0x07) * 10 + (t[6] >> 4);
		snprintf(scts, scts_size, "%02d/%02d/%02d,%02d:%02d:%02d%c%02d", unbcd(t[0]), unbcd(t[1]), unbcd(t[2]),
			unbcd(t[3]), unbcd(t[4]), unbcd(t[5]), (t[6] & 0x08) ? '-' : '+', zone);
		p += 7;
	}
	else
	{
		int vpf = (fo >> 3) & 3;
		p += vpf == 2 ? 1 : vpf == 0 ? 0 : 7;
	}
	if (p >= len)
		return 0;
	int udl = pdu[p++];
	int alphabet = (dcs & 0xC0) == 0 ? (dcs >> 2) & 3 : (dcs & 0xF0) == 0xF0 ? ((dcs & 0x04) ? 1 : 0) :
		(dcs & 0xF0) == 0xE0 ? 2 : 0;
	int bytes = alphabet == 0 ? (udl * 7 + 7) / 8 : udl;
	if (p + bytes > len)
		return 0;
	const unsigned char *ud = pdu + p;
	int header = 0;
	if ((fo & 0x40) && bytes > 0)
		header = ud[0] + 1;
	if (alphabet == 0)
	{
		int skip_septets = (header * 8 + 6) / 7;
		unpack_septets(ud, bytes, skip_septets * 7, udl - skip_septets, text);
	}
	else if (alphabet == 2)
	{
		for (int i = header; i + 1 < bytes; i += 2)
			utf8_encode(text, (ud[i] << 8) | ud[i + 1]);
	}
	else
	{
		for (int i = header; i < bytes; i++)
			utf8_encode(text, ud[i]);
	}
	return 1;
}
