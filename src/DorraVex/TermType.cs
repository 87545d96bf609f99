/*
 * Kinds of term value: plain text, a sprite or a font.
 */
namespace DorraVex {
    public enum TermType {
        Text,
        Sprite,
        Font
    }
}
