/// <summary>
/// App profile extension with some specific logic.
/// Only one instance per application could exist.
/// Place any method you need inside the extension class to access it from code by AppProfileBase.Instance.
/// </summary>
public abstract class AppProfileExtension : Hive.Application.AppProfileExtension {
    #region Public methods

    /// <summary>
    /// Protected on an abstract class, so only a concrete subclass can be created; members added
    /// there become reachable through the profile.
    /// </summary>
    protected AppProfileExtension() {
    }

    #endregion
}
