/*
 * A named tutorial parameter with separate boolean, integer and string value slots. Readers choose
 * the slot that matches the type they expect.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class TutorialParameter
    {
        public TutorialParameterName Name { get; set; }

        public bool ValueBoolean { get; set; }

        public int ValueInteger { get; set; }

        public string ValueString { get; set; }
    }
}
