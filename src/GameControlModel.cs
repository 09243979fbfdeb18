/// <summary>
/// Fixed play area limits and flags of the running game.
/// </summary>
public static class GameControlModel
{
    /// <summary>
    /// Arguments are pX, nX, pY, nY. Movers leaving enemyRectLimits are removed; it holds every
    /// spawn point (enemies up to x 350 and y 190, bombers at x -290). Bonuses leave at the left of
    /// bulletRectLimits and cannon shots at its bottom.
    /// </summary>
    public static _Vector4 enemyRectLimits = new _Vector4(400, -400, 250, -250);
    public static _Vector4 bulletRectLimits = new _Vector4(360, -360, 200, -200);

    public static bool isFirstGame;
    public static bool isSplashVideoShowed;
    public static bool isKeyboardAndMouseSupport;
    public static bool isTouchSupport;
}
