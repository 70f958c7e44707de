/* Stand-in for the maker's native PrinoVexZipLib.dll: its uncompress export, done by zlib.
 * Inflates the raw deflate data of a ZIP entry (source, sourceLen) into dest, whose room is
 * *destLen bytes; sets *destLen to the bytes produced. Returns 0 on success, else non-zero. */
#include <string.h>
/* zlib declares an uncompress of its own (zlib-wrapped data): keep its name out of the way. */
#define uncompress zlib_uncompress
#include <zlib.h>
#undef uncompress

int uncompress(unsigned char *dest, int *destLen, const unsigned char *source, int sourceLen)
{
    z_stream strm;
    int ret;

    memset(&strm, 0, sizeof(strm));
    if (inflateInit2(&strm, -MAX_WBITS) != Z_OK)
        return -1;
    strm.next_in = (unsigned char *)source;
    strm.avail_in = (unsigned int)sourceLen;
    strm.next_out = dest;
    strm.avail_out = (unsigned int)*destLen;
    ret = inflate(&strm, Z_FINISH);
    *destLen = (int)strm.total_out;
    inflateEnd(&strm);
    return ret == Z_STREAM_END ? 0 : -1;
}
