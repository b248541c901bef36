/*
 * Creates and checks three-word play phrases drawn from the seedwords.txt resource, and turns the
 * current phrase into an integer seed. MakeNewPhrase, or a successful set of seedName, stores the
 * phrase that GetSeed then hashes.
 */
using System;

namespace _52Pickup
{
    public class SeedManager
    {
        string curSeedName = "";

        public SeedManager()
        {
        }

        public string seedName
        {
            get { return curSeedName; }
            set
            {
                // A rejected phrase clears the current one instead of keeping the old one. The
                // value must not be null, because VerifyPhrase calls Split on it.
                if (!VerifyPhrase(value))
                {
                    curSeedName = "";
                    return;
                }

                curSeedName = value;
            }
        }

        public string MakeNewPhrase()
        {
            ResourceLoader rl = new ResourceLoader();
            string seedwords = rl.LoadText("seedwords.txt");
            string[] seedwordlist = seedwords.Split(new char[] { '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            // The first three entries are cumulative counts. With counts of 100, 250 and 400, the
            // three words come from indices 3–102, 103–252 and 253–402 in turn.
            int first = Convert.ToInt32(seedwordlist[0]);
            int second = Convert.ToInt32(seedwordlist[1]);
            int third = Convert.ToInt32(seedwordlist[2]);

            System.Random rng = new System.Random(System.DateTime.Now.GetHashCode());
            string sSeedNew = "";
            do
            {
                sSeedNew = seedwordlist[rng.Next(first) + 3] + " ";
                sSeedNew += seedwordlist[rng.Next(second - first) + first + 3] + " ";
                sSeedNew += seedwordlist[rng.Next(third - second) + second + 3];
            } while (sSeedNew.Length > 20);

            curSeedName = sSeedNew;
            return sSeedNew;
        }

        public static bool VerifyPhrase(string p_str)
        {
            ResourceLoader rl = new ResourceLoader();
            string seedwords = rl.LoadText("seedwords.txt");
            string[] words;
            words = p_str.Split(new char[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

            // The words may come in any order and from any group, and the matching is
            // case-sensitive.
            if (words.Length != 3)
                return false;

            // Each word must be a whole entry of the list, past its three counts.
            string[] seedwordlist = seedwords.Split(new char[] { '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (Array.IndexOf(seedwordlist, words[0], 3) >= 0 && Array.IndexOf(seedwordlist, words[1], 3) >= 0 && Array.IndexOf(seedwordlist, words[2], 3) >= 0)
                return true;

            return false;
        }

        public int GetSeed()
        {
            int iRetVal = 0;
            char[] ch = curSeedName.ToCharArray();
            int mod = 0;
            foreach (char c in ch)
            {
                // Each character is shifted left by its position modulo 33, and a shift of 32 acts
                // as 0 on an int. For "ab": 97 ^ (98 << 1) = 97 ^ 196 = 165. An empty phrase gives
                // 0.
                iRetVal ^= c << mod;
                ++mod;
                if (mod > 32)
                    mod = 0;
            }

            return iRetVal;
        }
    }
}
