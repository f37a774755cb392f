/*
 * Holds a wireless network's SSID and password; the constructor does not set Level, so it starts
 * at zero.
 */
using System;

namespace LANRAREL.classes.dataContainer
{
    public class Network
    {
        public String Ssid { get; set; }
        public String Password { get; set; }
        public int Level { get; set; }

        public Network(String ssid, String password)
        {
            this.Ssid = ssid;
            this.Password = password;
        }
    }
}
