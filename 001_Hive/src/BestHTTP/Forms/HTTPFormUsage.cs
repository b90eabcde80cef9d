namespace BestHTTP.Forms
{
    /// <summary>
    /// Possible usage of the a Form. See here for the explanation of the different types: https://docs.unity3d.com/ScriptReference/WWWForm.html
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// The Form will decide which type to use automatically.
        /// </summary>
        Automatic,

        /// <summary>
        /// application/x-www-form-urlencoded
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// multipart/form-data; boundary=”{0}”;
        /// </summary>
        Multipart,

        /// <summary>
        /// text/json
        /// </summary>
        RawJSon,

        /// <summary>
        /// Compatibility value, to be able to convert a WWWForm for use with the Unity's WWW class.
        /// </summary>
        Unity
    }
}
