/// <summary>
/// Share targets; Native is 0 and so is the default.
/// </summary>
public enum ShareType
{
    Native,
    Facebook,
    Twitter,
    Whatsapp
}
