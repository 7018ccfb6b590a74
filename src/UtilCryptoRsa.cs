/*
 * Wraps BouncyCastle RSA with PKCS#1 v1.5 padding for strings. Each method parses a PEM key,
 * initializes a fresh engine for encryption (true) or decryption (false), and runs a single block.
 * It converts between UTF-8 text and Base64 on the way in and out. The public variants expect the
 * PEM to read as one key parameter. The private variants expect a key pair and use its private
 * half, so text encrypted with the private key can be decrypted with the public one.
 */
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.OpenSsl;

public class UtilCryptoRsa {

	public static string RsaDecryptWithPublic( string base64Input, string publicKey ) {
		byte[] bytesToDecrypt = System.Convert.FromBase64String( base64Input );
	
		AsymmetricKeyParameter keyPair;
		Pkcs1Encoding decryptEngine = new Pkcs1Encoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine());
		using(StringReader reader = new StringReader( publicKey )) {
			PemReader pr = new PemReader( reader );
			// If the PEM holds a key pair instead of a public key, this cast throws
			// InvalidCastException.
			keyPair = (AsymmetricKeyParameter) pr.ReadObject();
			decryptEngine.Init( false, keyPair );
		}
		// Wrong keys or bad padding make ProcessBlock throw instead of returning garbage.
		string decrypted = System.Text.Encoding.UTF8.GetString( decryptEngine.ProcessBlock( bytesToDecrypt, 0, bytesToDecrypt.Length ) );

		return decrypted;
	}

	public static string RsaDecryptWithPrivate( string base64Input, string privateKey ) {
		byte[] bytesToDecrypt = System.Convert.FromBase64String( base64Input );
		
		AsymmetricCipherKeyPair keyPair;
		Pkcs1Encoding decryptEngine = new Pkcs1Encoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine());
		using(StringReader reader = new StringReader( privateKey )) {
			PemReader pr = new PemReader( reader );
			keyPair = (AsymmetricCipherKeyPair) pr.ReadObject();
			decryptEngine.Init( false, keyPair.Private );
		}
		string decrypted = System.Text.Encoding.UTF8.GetString( decryptEngine.ProcessBlock( bytesToDecrypt, 0, bytesToDecrypt.Length ) );
		
		return decrypted;
	}

	public static string RsaEncryptWithPublic( string clearText, string publicKey ) {
		byte[] bytesToEncrypt = System.Text.Encoding.UTF8.GetBytes( clearText );
		
		AsymmetricKeyParameter keyPair;
		Pkcs1Encoding encryptEngine = new Pkcs1Encoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine());
		using( StringReader reader = new StringReader( publicKey ) ) {
			PemReader pr = new PemReader( reader );
			keyPair = (AsymmetricKeyParameter) pr.ReadObject();
			encryptEngine.Init( true, keyPair );
		}
		// Only one block is processed, so the UTF-8 input must fit the key size minus 11 bytes of
		// padding: at most 245 bytes for a 2048-bit key.
		string encrypted = System.Convert.ToBase64String( encryptEngine.ProcessBlock( bytesToEncrypt, 0, bytesToEncrypt.Length ) );

		return encrypted;
	}

	public static string RsaEncryptWithPrivate( string clearText, string privateKey ) {
		byte[] bytesToEncrypt = System.Text.Encoding.UTF8.GetBytes( clearText );

		AsymmetricCipherKeyPair keyPair;
		Pkcs1Encoding encryptEngine = new Pkcs1Encoding(new Org.BouncyCastle.Crypto.Engines.RsaEngine());
		using(StringReader reader = new StringReader( privateKey )) {
			PemReader pr = new PemReader( reader );
			keyPair = (AsymmetricCipherKeyPair) pr.ReadObject();
			encryptEngine.Init( true, keyPair.Private );
		}
		string encrypted = System.Convert.ToBase64String( encryptEngine.ProcessBlock( bytesToEncrypt, 0, bytesToEncrypt.Length ) );
		
		return encrypted;
	}
}
