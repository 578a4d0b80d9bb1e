using Firebase.Messaging;

public static class MessageHandler
{
    private const string FreeTopic = "free";
    private const string FullTopic = "full";

    public static void SwitchFireBaseTopic(bool full)
    {
        if (full)
        {
            FirebaseMessaging.UnsubscribeAsync(FreeTopic);
            FirebaseMessaging.SubscribeAsync(FullTopic);
        }
        else
        {
            FirebaseMessaging.UnsubscribeAsync(FullTopic);
            FirebaseMessaging.SubscribeAsync(FreeTopic);
        }
    }
}
