// Stand-in for the Tenjin attribution SDK: prints the connect and each event.
using UnityEngine;

public abstract class BaseTenjin
{
    public abstract void Connect();
    public abstract void SendEvent(string eventName, string eventValue);
}

public static class Tenjin
{
    static BaseTenjin instance;

    public static BaseTenjin getInstance(string apiKey)
    {
        // The API key is ignored; real Tenjin connects with it.
        return instance ?? (instance = new PrintingTenjin());
    }

    class PrintingTenjin : BaseTenjin
    {
        public override void Connect()
        {
            Debug.Log("Tenjin: connect");
        }

        public override void SendEvent(string eventName, string eventValue)
        {
            Debug.Log("Tenjin: event " + eventName + " " + eventValue);
        }
    }
}
