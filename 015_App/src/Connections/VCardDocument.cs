namespace Connections
{
    using System.Collections;
    using System.Collections.Generic;
    using App.Configuration;

    /// <summary>
    /// A vCard or vCalendar entry read by the renderers: the fields of a 010 card
    /// (App.Configuration.VCard) looked up by name.
    /// </summary>
    public class VCardDocument
    {
        private readonly VCard card;

        public VCardDocument(VCard iCard)
        {
            card = iCard ?? new VCard();
        }

        public VCard Card
        {
            get { return card; }
        }

        /// <summary>
        /// The fields of that name; an empty set when the card has none.
        /// </summary>
        public VCardProperty GetProperty(string iName)
        {
            return new VCardProperty(card, iName);
        }

        /// <summary>
        /// Adds a field holding iValue.
        /// </summary>
        public void AddProperty(string iName, string iValue)
        {
            card.AddField(new VCardField(iName, iValue ?? ""));
        }
    }

    /// <summary>
    /// The fields of one name in a card, the first one giving the value. Enumerating gives one
    /// VCardProperty per field.
    /// </summary>
    public class VCardProperty : IEnumerable<VCardProperty>
    {
        private readonly VCard card;

        private readonly string name;

        private readonly VCardField field;

        public VCardProperty(VCard iCard, string iName)
        {
            card = iCard;
            name = iName;
            VCardField[] fields = iCard.GetFields(iName);
            field = fields.Length > 0 ? fields[0] : null;
        }

        private VCardProperty(VCard iCard, VCardField iField)
        {
            card = iCard;
            name = iField.Name;
            field = iField;
        }

        /// <summary>
        /// The text of the first field, null when there is none.
        /// </summary>
        public string GetValue()
        {
            return field == null ? null : field.Text;
        }

        /// <summary>
        /// Sets the text of the first field, adding the field when there is none.
        /// </summary>
        public void SetValue(string iValue)
        {
            if (field == null)
            {
                card.AddField(new VCardField(name, iValue ?? ""));
            }
            else
            {
                field.Text = iValue ?? "";
            }
        }

        /// <summary>
        /// The parameters (TYPE values such as HOME, WORK, CELL) of the first field.
        /// </summary>
        public IEnumerable<VCardParameter> GetParameters()
        {
            List<VCardParameter> r = new List<VCardParameter>();
            if (field != null)
            {
                foreach (App.Configuration.VCardProperty p in field.Properties)
                {
                    foreach (string v in (p.Value ?? p.Name).Split(','))
                    {
                        r.Add(new VCardParameter(v.Trim().ToUpperInvariant()));
                    }
                }
            }
            return r;
        }

        public IEnumerator<VCardProperty> GetEnumerator()
        {
            foreach (VCardField f in card.GetFields(name))
            {
                yield return new VCardProperty(card, f);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A parameter of a card field.
    /// </summary>
    public class VCardParameter
    {
        private readonly string name;

        public VCardParameter(string iName)
        {
            name = iName;
        }

        public string GetName()
        {
            return name;
        }
    }
}
