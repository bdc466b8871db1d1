/// <summary>
/// String encryption with a key, as TEA does it for every saved value.
/// </summary>
public interface iTEA
{
    string Encrypt(string Data, string Key);
    string Decrypt(string Data, string Key);
}
