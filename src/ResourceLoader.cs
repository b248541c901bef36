/*
 * Reads named entries from the _52Pickup.resources set embedded in the assembly and turns the
 * stored bytes into either a Bitmap or ASCII text. Both methods build a fresh ResourceManager on
 * each call and return null when the entry is absent.
 */
using System;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Drawing;
using System.Text;

namespace _52Pickup
{
    public class ResourceLoader
    {
	    public ResourceLoader()
	    {
	    }
    	
	    public System.Drawing.Bitmap LoadBitmap(string p_strImageName)
	    {
		    Bitmap retimage;

		    Assembly myAssembly = this.GetType().Assembly;
		    // GetType() gives the runtime type, so a subclass declared in another assembly would
		    // search that assembly instead.
		    System.Resources.ResourceManager rm = 
			    new System.Resources.ResourceManager( "_52Pickup.resources", myAssembly );
    		
		    // Entries must hold byte arrays; any other stored type makes the cast below throw
		    // InvalidCastException.
		    Object resObj = rm.GetObject( p_strImageName );
		    if(null == resObj)
		    {
			    retimage = null;	// resource not found
		    }
		    else
		    {
			    //	the bytes for the image stream
			    byte[] imageBytes = (byte[]) resObj;

			    //	create a memory stream using the buyes
			    MemoryStream ms = new MemoryStream(imageBytes);

			    //	create the bitmap using the stream
			    retimage = new System.Drawing.Bitmap(ms);
		    }
		    return retimage;
	    }//LoadBitmap

	    public string LoadText(string p_strName)
	    {
		    string str;

		    Assembly myAssembly = this.GetType().Assembly;
		    System.Resources.ResourceManager rm = 
			    new System.Resources.ResourceManager( "_52Pickup.resources", myAssembly );

		    Object resObj = rm.GetObject( p_strName );
		    if(null == resObj)
		    {
			    str = null;
		    }
		    else
		    {
			    byte[] resBytes = (byte[]) resObj;
    			
			    // Bytes above 127 decode as '?', so only plain ASCII text comes through unchanged.
			    ASCIIEncoding aencode = new ASCIIEncoding();
			    str = aencode.GetString( resBytes );
		    }
		    return str;
	    }//LoadText
    }
}
