/*
 * Checks player-name input against a 13-character limit and a pattern of runs of allowed
 * characters, each followed by at most one whitespace character, so "Ab c" passes but "Ab  c" and
 * " Ab" fail.
 */
using System.Text.RegularExpressions;

public static class UIInputValidation
{
    private const string VALID_PLAYER_NAME_REGEX = "^([\\w-.\\[\\]]+\\s?)*$";
    private const string LIMIT_LENGTH_PATTERN = "^.{0,13}$";

    /// <summary>
    /// Returns '\0' in place of a rejected character.
    /// </summary>
    public static char Validate(string previousInput, int charIndex, char addedChar)
    {
        bool valid = IsValid(previousInput + addedChar);
        return valid ? addedChar : '\0';
    }
    
    public static string ValidateToPrevious(string previousInput, string currentInput)
    {
        bool valid = IsValid(currentInput);
        return valid ? currentInput : previousInput;
    }

    private static bool IsValid(string input)
    {
        return Regex.IsMatch(input, LIMIT_LENGTH_PATTERN) 
            && Regex.IsMatch(input, VALID_PLAYER_NAME_REGEX);
    }
}
