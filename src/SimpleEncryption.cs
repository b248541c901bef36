using System;
using System.Text;

namespace _52Pickup {
   public class SimpleEncryption {

      private string m_strKey;
      private byte[] m_byteKey;
      /// <summary>
      /// Aparat encryption using simple algorithym.
      /// </summary>
      /// <param name="p_strKey">Key to encrypy with</param>
      public SimpleEncryption( string p_strKey ) {
        m_strKey = p_strKey;
        //convert key to bytes
        System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
        m_byteKey = ascii.GetBytes( m_strKey );
        }

      /// <summary>
      /// Encrypt a string
      /// </summary>
      /// <param name="p_str">Stirng to encrypt</param>
      /// <returns>Encrypted version of string</returns>
      public string Encrypt( string p_str ) {
         string str_return = "";
         byte[] byteString, byteEncrypted;
         System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();

         //convert string params to bytes
         byteString = ascii.GetBytes( p_str );

         byteEncrypted = new byte[byteString.Length];

         //encrypt 
         for ( int i = 0; i < byteString.Length; i++ ) {
            byteEncrypted[i] = (byte)( byteString[i] + m_byteKey[i % m_byteKey.Length] );
         }

         str_return = System.Convert.ToBase64String( byteEncrypted );
         return str_return;
      }
      /// <summary>
      /// Decrypt string
      /// </summary>
      /// <param name="p_str">Encrypted string</param>
      /// <returns>Decrypted string value</returns>
      public string Decrypt( string p_str ) {
         string str_return = "";
         byte[] byteString, byteEncrypted;
         System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();

         byteEncrypted = System.Convert.FromBase64String( p_str );

         byteString = new byte[byteEncrypted.Length];
         //decrypt
         for ( int i = 0; i < byteEncrypted.Length; i++ ) {
            byteString[i] = (byte)( byteEncrypted[i] - m_byteKey[i % m_byteKey.Length] );
         }

         str_return = ascii.GetString( byteString );

         return str_return;
      }
   }
}
