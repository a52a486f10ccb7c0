/// <summary>
/// An answer value or an answer outcome: the letter, number or true/false a learner gives, or
/// the result of grading it. Instances are fixed, so they compare by reference.
/// </summary>
public sealed class ERisposta
{
    public static readonly ERisposta A = new ERisposta("A", "A");
    public static readonly ERisposta B = new ERisposta("B", "B");
    public static readonly ERisposta C = new ERisposta("C", "C");
    public static readonly ERisposta D = new ERisposta("D", "D");
    public static readonly ERisposta R1 = new ERisposta("1", "1");
    public static readonly ERisposta R2 = new ERisposta("2", "2");
    public static readonly ERisposta R3 = new ERisposta("3", "3");
    public static readonly ERisposta Vero = new ERisposta("V", "Vero");
    public static readonly ERisposta Falso = new ERisposta("F", "Falso");
    public static readonly ERisposta Nessuna = new ERisposta("", "nessuna risposta");
    public static readonly ERisposta Corretta = new ERisposta("C", "Corretta");
    public static readonly ERisposta Errata = new ERisposta("E", "Errata");

    /// <summary>
    /// Short form, as printed on an answer button.
    /// </summary>
    public string Value { get; }

    /// <summary>
    /// Long form, as written in a sentence.
    /// </summary>
    public string Text { get; }

    private ERisposta(string value, string text)
    {
        Value = value;
        Text = text;
    }

    public override string ToString()
    {
        return Text;
    }
}
