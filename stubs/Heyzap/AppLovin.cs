// Stand-in for the AppLovin mediation SDK: the key is accepted and ignored.
public static class AppLovin
{
    public static void SetSdkKey(string sdkKey) { }
}
