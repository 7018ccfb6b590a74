/*
 * Turns byte data into text. Data starting with the gzip signature 0x1F 0x8B is decompressed
 * first, and all data is decoded as UTF-8. Compression work is delegated to Ionic.Zlib's
 * GZipStream buffer helpers.
 */
using System.Text;
using Ionic.Zlib;

public class UtilGzip {
    public static bool IsGzip(byte[] gzipData) {
        return (gzipData.Length >= 2 && gzipData[0] == 0x1F && gzipData[1] == 0x8B);
    }

    public static string GetPlainText(byte[] data) {
        if(IsGzip(data)) {
            byte[] plainData = DecompressData(data);
            return Encoding.UTF8.GetString(plainData, 0, plainData.Length);
        }
        else {
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }
    }

    public static byte[] CompressData(byte[] uncompressed) {
    	return GZipStream.CompressBuffer(uncompressed);
    }
    
    public static byte[] DecompressData(byte[] compressed) {
        return GZipStream.UncompressBuffer(compressed);
    }
}
