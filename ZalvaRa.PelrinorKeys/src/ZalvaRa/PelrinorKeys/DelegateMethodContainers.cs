namespace ZalvaRa.PelrinorKeys
{
    public delegate void LogInfoStrFunc(string msg);

    public delegate byte[] SettingsDataFunc(byte[] data);
}
