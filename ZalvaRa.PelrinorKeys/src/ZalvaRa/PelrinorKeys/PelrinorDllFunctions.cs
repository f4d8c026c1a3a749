namespace ZalvaRa.PelrinorKeys
{
    using System;
    using System.Runtime.InteropServices;

    public static class PelrinorDllFunctions
    {
        [DllImport("pelrinor3.dll")]
        public static extern int AConnect(IntPtr pNetParams, uint shared, ref uint serial, out uint device);
        [DllImport("pelrinor3.dll")]
        public static extern int AConnect2(char[] ip, ushort port, uint appID, uint shared, ref uint serial, out uint device);
        [DllImport("pelrinor3.dll")]
        public static extern int ADisconnect(uint device);
        [DllImport("pelrinor_tmp.dll")]
        public static extern int ACreateEncryptKeyFromHardware(uint device, long recordID, byte[] encKey);
        [DllImport("pelrinor_tmp.dll")]
        public static extern void ASoftEncrypt(byte[] encKey, byte[] data, uint length);
        [DllImport("pelrinor_tmp.dll")]
        public static extern void ASoftDecrypt(byte[] encKey, byte[] data, uint length);
        [DllImport("pelrinor_tmp.dll")]
        public static extern int AWriteSecureUpdate(uint device, byte[] securedata, uint dataSize);
        [DllImport("pelrinor.dll")]
        public static extern int ACreateUserKeyFromMaster(uint device, uint userID, byte[] ukey);
        [DllImport("pelrinor.dll")]
        public static extern int ACreateEncryptKeyFromUserKey(byte[] userKey, long recordID, byte[] encKey);
        [DllImport("pelrinor.dll")]
        public static extern int ASetConfig(uint device, string keyFile, string password, byte increment, ushort[] intervals, ushort[] delays, ushort startDelay, byte[] key, byte updateNum, ulong lockRecID, byte[] remoteUpdate);
        [DllImport("pelrinor.dll")]
        public static extern int ASetConfig(uint device, string keyFile, string password, byte increment, ushort[] intervals, ushort[] delays, ushort startDelay, byte[] key, byte updateNum, ulong lockRecID, IntPtr remoteUpdate);
        [DllImport("armdll.dll")]
        public static extern int ACreateSecureUpdateConfig(string keyFile, string password, uint family, uint serial, byte[] data, byte[] securedata);
    }
}
