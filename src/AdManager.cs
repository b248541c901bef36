using System;
using System.Resources;
using System.Collections;
using System.Drawing;

namespace _52Pickup
{
    internal class AdManager 
    {
        private string			adInfo;				//Framework for the banner content
        private Hashtable 		parsedAdInfo;		//Storage space for the ad info
        private int 			adID;				//ID for  the ad
        private Bitmap 			banner;         	//Image that makes the banner

        public AdManager()
        {
            LoadInfo();
            LoadBanner();
        }
    
        public Bitmap Banner
        {
            get
            {
                return this.banner;
            }
        }

        public Hashtable Info
        {
            get
            {
                return this.parsedAdInfo;
            }
        }

        public int ID
        {
            get
            {
                return this.adID;
            }
        }

        public void LoadInfo()
		{
			ResourceLoader rl = new ResourceLoader();
			adInfo = rl.LoadText("adinfo.txt");
			if(null != adInfo)
			{
				parsedAdInfo = ParseAdInfo(adInfo);
				adID = (null != parsedAdInfo) ? (int) parsedAdInfo["id"] : 0;
			}
			else
			{
				adID = 0;
			}
        }//LoadInfo

        public void LoadBanner()
        {
            ResourceLoader rl = new ResourceLoader();
            banner = rl.LoadBitmap("bannerad.png");
        }

        public Hashtable ParseAdInfo(string p_adInfo)
        {
            //	Split the add into its parts
            string[] adInfoParts = p_adInfo.Split( new char[] { '\t','\n', '\r' },
					StringSplitOptions.RemoveEmptyEntries );

            Hashtable htAdInfo = new Hashtable() ;

            //	Check the number of pieces we got
            if(adInfoParts.Length != 3)
            {
                return null;
            }

            //	Grab the pieces and throw them in their
            //	slots in an info HashTable
            try
            {
                htAdInfo["id"] = Convert.ToInt32(adInfoParts[0]);
                htAdInfo["company"] = adInfoParts[1];
                htAdInfo["url"] = adInfoParts[2];
            }
            catch(FormatException fe)
            {
                htAdInfo = null;
                Console.WriteLine(fe.Message + " in ParseAdInfo");
            }
            catch(Exception fe)
            {
                htAdInfo = null;
                Console.WriteLine(fe.Message + " in ParseAdInfo");
            }

            return htAdInfo;
        }
    }// class AdManager
}
