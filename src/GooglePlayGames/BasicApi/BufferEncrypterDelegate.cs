using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A delegate to perform encryption. If the data parameter is a non-null, empty
    /// array, it should be returned as a non-null empty array.
    /// </summary>
    /// <returns>The encrypted data as a byte array, the input data, or null.</returns>
    /// <param name="encrypt">If true, encrypts the passed in data.
    /// Otherwise, decrypts the data.</param>
    /// <param name="data">The data to be encrypted or decrypted.</param>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
