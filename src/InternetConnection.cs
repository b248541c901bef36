/*
 * Fetches a text reply from a web server by GET request, with any parameters packed into one
 * encrypted query string. The constructor stores the root address. CallFile asks
 * BuildFileGetString for the full address and then reads the whole reply as UTF-8 text. Failures
 * come back as a reply string rather than as an exception, so callers must check the reply's
 * leading text.
 */
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace _52Pickup
{
    public class InternetConnection
    {
        /// <summary>
        /// Every request starts with this root address. BuildFileGetString adds a "/" itself, so a
        /// root that already ends in "/" gives a doubled slash.
        /// </summary>
        string m_strROOTADDRESS;

        public InternetConnection(string p_strSite)
        {
            m_strROOTADDRESS = p_strSite;
        }

        /**
         * Will retrieve a file from the internet.
         * 
         * */
        public string CallFile(string p_strFile, Hashtable p_htParameters)
        {
            string strAddress;
            string strRet = "";

            strAddress = BuildFileGetString(p_strFile, p_htParameters);
            WebResponse response = null;
            try
            {
                WebRequest request = WebRequest.Create(strAddress);
                // The timeout is in milliseconds, so the request waits at most 10 seconds for a
                // response before failing with status Timeout.
                request.Timeout = 10000;
                response = request.GetResponse();
                Stream dataStream = response.GetResponseStream();
                Encoding encoding = Encoding.GetEncoding("utf-8");
                StreamReader reader = new StreamReader(dataStream, encoding);
                char[] rstr = new char[256];
                int charsRead = reader.Read(rstr, 0, 256);
                while (charsRead > 0)
                {
                    strRet += new string(rstr, 0, charsRead);
                    charsRead = reader.Read(rstr, 0, 256);
                }
                reader.Close();
            }
            catch (WebException ce)
            {
                // Errors become a tab-separated reply: "failure", then 0, then the message. A
                // timeout gets a short fixed message; any other error gets the full exception
                // text.
                if(ce.Status == WebExceptionStatus.Timeout)
                    strRet = "failure\t0\tConnection timed out";
                else
                    strRet = "failure\t0\t" + ce.ToString();
            }
            catch (Exception e)
            {
                strRet = "failure\t0\t" + e.ToString();
            }
            finally
            {
                // The response is closed here on every path, which also closes its stream when
                // reading it failed.
                if (response != null)
                    response.Close();
            }
            return strRet;
        }

        private string BuildFileGetString(string p_strFile, Hashtable p_htParameters)
        {
            string strRet = m_strROOTADDRESS + "/" + p_strFile;

            if (p_htParameters != null)
            {
                strRet += "?";
                string strPams = "";
                foreach (DictionaryEntry htEnt in p_htParameters)
                {
                    // Each entry becomes key=value&. An '&' inside a key or value is escaped to
                    // %26 so it cannot split a pair, but '=' is left as is. Hashtable order is not
                    // fixed, so the pairs may come out in any order.
                    if (htEnt.Key != null)
                        strPams += htEnt.Key.ToString().Replace("&", "%26"); 
                    if (htEnt.Value != null)
                        strPams += "=" + htEnt.Value.ToString().Replace("&", "%26");
                    strPams += "&";
                }

                strPams = strPams.TrimEnd(new char[] { '&' });
                SimpleEncryption cypher = new SimpleEncryption("ENCRYPTION_KEY_PLACEHOLDER");
                string strEncPams = cypher.Encrypt(strPams);
                // The encrypted text is made fit for a URL: '+' becomes '*', '/' becomes '-', and
                // '=' is percent-encoded.
                strEncPams = strEncPams.Replace('+', '*');
                strEncPams = strEncPams.Replace('/', '-');
                strEncPams = strEncPams.Replace("=", "%3D");
                strRet += strEncPams;
            }

            return strRet;
        }
    }
}
