/*
 * Encrypts and decrypts data with AES using 128-bit blocks and keys, ECB mode and PKCS7 padding,
 * taking the key and IV from two static strings that SetAesKey and SetAesIV may replace. The
 * string overloads wrap the byte overloads: text becomes UTF-16 bytes, then ciphertext, then
 * Base64, and decryption runs the same chain in reverse, so both sides must use the same key.
 */
using System.Text;
using System.Security.Cryptography;

//------------------------------------
//
// AES_ECB_PKCS7 ブロック暗号化
//
//------------------------------------
public class Crypt {
	static private string _aesIV  = "YOUR_AES_IV_16CH";
	static private string _aesKey = "YOUR_AES_KEY_16C";

	// IV設定
	static public bool SetAesIV( string iv ) {
		var ivData = Encoding.UTF8.GetBytes( iv );
		// Comparing the byte count with the character count rejects any text holding a non-ASCII
		// character, since such characters take more than one UTF-8 byte. Text shorter than 16 is
		// refused and longer text is cut, so 20 ASCII characters keep the first 16.
		if ( ivData.Length != iv.Length ) return false;
		if ( ivData.Length < 16 ) return false;
		if ( ivData.Length > 16 ) iv = iv.Substring( 0, 16 );
		_aesIV = iv;
		return true;
	}
	
	// KEY設定
	static public bool SetAesKey( string key ) {
		var keyData = Encoding.UTF8.GetBytes( key );
		if ( keyData.Length != key.Length ) return false;
		if ( keyData.Length < 16 ) return false;
		if ( keyData.Length > 16 ) key = key.Substring( 0, 16 );
		_aesKey = key;
		return true;
	}
	
	static public byte[] Encrypt( byte[] src ) {
		var aes = new AesCryptoServiceProvider();
		aes.BlockSize = 128;
		aes.KeySize = 128;
		aes.IV = Encoding.UTF8.GetBytes( _aesIV );
		aes.Key = Encoding.UTF8.GetBytes( _aesKey );
		aes.Mode = CipherMode.ECB;	// 固定
		aes.Padding = PaddingMode.PKCS7;
		
		using ( var enc = aes.CreateEncryptor() ) {
			return enc.TransformFinalBlock( src, 0, src.Length );
		}
	}

	// 暗号化してBASE64文字列で返却
	static public string Encrypt( string text ) {
		var textData = Encoding.Unicode.GetBytes( text );
		var src =  Encrypt( textData );
		return System.Convert.ToBase64String( src );
	}

	
	static public byte[] Decrypt( byte[] src ) {
		var aes = new AesCryptoServiceProvider();
		aes.BlockSize = 128;
		aes.KeySize = 128;
		aes.IV = Encoding.UTF8.GetBytes( _aesIV );
		aes.Key = Encoding.UTF8.GetBytes( _aesKey );
		aes.Mode = CipherMode.ECB;	// 固定
		aes.Padding = PaddingMode.PKCS7;
		
		using ( var dec = aes.CreateDecryptor() ) {
			return dec.TransformFinalBlock( src, 0, src.Length );
		}
	}
	
	// BASE64文字列で渡され、復号して文字列に戻す
	static public string Decrypt( string text ) {
		var textData = System.Convert.FromBase64String( text );
		var dst = Decrypt( textData ); 
		return Encoding.Unicode.GetString( dst );
	}
}
