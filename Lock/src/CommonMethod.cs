/*
 * Collects hardware identifiers through WMI, turns a network adapter's MAC address into an encoded
 * key, and checks a supplied key against the current machine. AddLock and ReleaseLock undo each
 * other for a MAC string: one swaps two of its groups and flips the lowest bit of each group's
 * second character, and the other reverses both steps. AddLockPass and Decrypt undo each other
 * character by character, and Decrypt also puts the colons back. CheckPass decodes a key with
 * Decrypt and looks for the current MAC inside it. CreateFile and WriteRegister save a string to a
 * file or to the registry, and no method keeps state between calls.
 */
using System;
using System.Text;
using System.Management;
using Microsoft.Win32;

namespace Lock
{
    public class CommonMethod
    {
        /// <summary>
        /// Builds one string of bracketed, labelled entries in query order: processor IDs, then
        /// baseboard, physical media and BIOS serial numbers, then the MAC of each IP-enabled
        /// adapter, with one entry for each instance a query returns.
        /// </summary>
        public string GetAllCPUMessage()
        {
            string str = "";
            ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_Processor");     
            foreach (ManagementObject mo in mos.Get())
            {
                str += "[cpu编号：" + mo.Properties["ProcessorId"].Value.ToString() + "]";
            }
            mos = new ManagementObjectSearcher("select * from Win32_BaseBoard");
            foreach (ManagementObject mo in mos.Get())
            {
                str += "[主板编号：" + mo.Properties["SerialNumber"].Value.ToString() + "]";
            }
            mos = new ManagementObjectSearcher("select * from Win32_PhysicalMedia");
            foreach (ManagementObject mo in mos.Get())
            {
                str += "[硬盘编号：" + mo.Properties["SerialNumber"].Value.ToString() + "]";
            }
            mos = new ManagementObjectSearcher("select * from Win32_BIOS");
            foreach (ManagementObject mo in mos.Get())
            {
                str += "[BIOS编号：" + mo.Properties["SerialNumber"].Value.ToString() + "]"; 
            }

            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            { 
                if(mo["IPEnabled"].ToString() == "True")
                str += "[MAC地址：" + mo["MACAddress"].ToString() + "]"; 
            }
            return str;
        }
        /// <summary>
        /// Returns the MAC of the first IP-enabled adapter WMI lists, or an empty string if there
        /// is none.
        /// </summary>
        public string GetMacAddress()
        {
            string macAddress = "";
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                if (mo["IPEnabled"].ToString() == "True")
                {
                    // macAddress is still empty at this point, so the first IP-enabled adapter
                    // always matches and the loop stops there.
                    if (!macAddress.Contains(mo["MACAddress"].ToString()))
                    {
                        macAddress = mo["MACAddress"].ToString();
                        break;
                    }
                }
            }
            return macAddress;
        }
        /// <summary>
        /// Expects six two-character groups separated by colons, as WMI reports a MAC. For example,
        /// "00:1A:2B:3C:4D:5E" has 'B' (66, even) as the second character of its third group, so
        /// groups 0 and 3 are swapped. After the bit flip below the result is "3B1@2C014E5D", with
        /// no colons.
        /// </summary>
        public string AddLock(string resource)
        {
            StringBuilder str = new StringBuilder();
            string[] ss = resource.Split(':');
            string t = "";
            if (ss[2][1] % 2 == 0)
            {
                t = ss[0];
                ss[0] = ss[3];
                ss[3] = t;
            }
            else 
            {
                t = ss[1];
                ss[1] = ss[4];
                ss[4] = t;
            }
            foreach (string s in ss)
            {

                // Adding 1 to an even code and subtracting 1 from an odd one flips the lowest bit,
                // so doing it twice gives back the original character.
                if (s[1] % 2 == 0)
                {
                    str.Append(s[0] + "" + ((char)(s[1] + 1)));
                }
                else
                {
                    str.Append(s[0] + "" + ((char)(s[1] - 1)));
                }
            }
            return str.ToString();
        }
        /// <summary>
        /// Cuts the first 12 characters into six pairs, and fewer characters throw. Given
        /// "3B1@2C014E5D", the third pair is "2C" and 'C' is odd, so pairs 0 and 3 are swapped back
        /// and the bits are flipped back, giving "001A2B3C4D5E".
        /// </summary>
        public string ReleaseLock(string resource)
        {
            StringBuilder str = new StringBuilder();
            string[] ss = { resource[0] + "" + resource[1], resource[2] + "" + resource[3],
                        resource[4] + "" + resource[5],resource[6] + "" + resource[7],
                        resource[8] + "" + resource[9],resource[10] + "" + resource[11],};
            string t = "";
            // AddLock's bit flip changed this character's parity, so odd here means AddLock saw an
            // even character and swapped groups 0 and 3.
            if (ss[2][1] % 2 == 1)
            {
                t = ss[0];
                ss[0] = ss[3];
                ss[3] = t;
            }
            else
            {
                t = ss[1];
                ss[1] = ss[4];
                ss[4] = t;
            }
         
            foreach (string s in ss)
            {

                if (s[1] % 2 == 0)
                {
                    str.Append(s[0] + "" + ((char)(s[1] + 1)));
                }
                else
                {
                    str.Append(s[0] + "" + ((char)(s[1] - 1)));
                }
            }
            return str.ToString();
        }
        /// <summary>
        /// Flips the lowest bit of every character, so calling it twice returns the input.
        /// </summary>
        public string AddLockPass(string resource)
        {
            StringBuilder str = new StringBuilder();
            foreach (char t in resource)
            {
                if (t % 2 == 0)
                {
                    str.Append((char)(t + 1));
                }
                else
                {
                    str.Append((char)(t - 1));
                }
            }
            return str.ToString();
        }
        /// <summary>
        /// Does the same bit flip as AddLockPass and adds a colon after every second character.
        /// Trim then removes the colon left after the last pair. For example, "110@3C2B5E4D"
        /// becomes "00:1A:2B:3C:4D:5E".
        /// </summary>
        public string Decrypt(string resource)
        {
            StringBuilder str = new StringBuilder();
            int j = 0;
            foreach(char t in resource)
            {
                if (t % 2 == 0)
                {
                    str.Append((char)(t + 1));
                }
                else
                {
                    str.Append((char)(t - 1));
                }
                j++;
                if(j % 2 == 0)
                {
                    str.Append(":");
                }
            }
            return str.ToString().Trim(':');
        }
        /// <summary>
        /// FileMode.Create overwrites any existing file. The text is written in GB2312, and any
        /// exception gives false. The finally block closes the writer before the stream on both
        /// paths.
        /// </summary>
        public bool CreateFile(string fileName, string text)
        {
            System.IO.FileStream fs = null;
            System.IO.StreamWriter m_streamWriter = null;
            try
            {
                fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                m_streamWriter = new System.IO.StreamWriter(fs, System.Text.Encoding.GetEncoding("gb2312")); 
                m_streamWriter.Write(text);
                m_streamWriter.Flush();
                return true;  
            }
            catch
            {
                return false;
            }
            finally
            {
                if (m_streamWriter != null)
                {
                    m_streamWriter.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }  
            }  
        } 
        public void WriteRegister(string text) 
        { 
            RegistryKey key = null;
            if (!(Registry.LocalMachine.OpenSubKey("SOFTWARE").SubKeyCount > 0))
            {
                Registry.LocalMachine.DeleteSubKey("SOFTWARE");
                Registry.LocalMachine.CreateSubKey("SOFTWARE");
            } 
            // Writing under HKEY_LOCAL_MACHINE needs administrator rights, and without them
            // SetValue throws.
            key = Registry.LocalMachine.OpenSubKey("SOFTWARE",true); 
            key.SetValue("AnswerInputKey", text);  
            key.Close(); 
        }    
        /// <summary>
        /// A key made by AddLockPass from a colonless MAC, such as "001A2B3C4D5E" giving
        /// "110@3C2B5E4D", decodes to the colon-separated form WMI reports. It therefore matches
        /// the MAC from GetMacAddress.
        /// </summary>
        public bool CheckPass(string pass)
        {
            string newPass = Decrypt(pass);
            string mac = GetMacAddress();
            if(newPass.Contains(mac))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
