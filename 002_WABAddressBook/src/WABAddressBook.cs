/*
 * Holds address-book entries in memory: a Contact keeps name, phone, address, date and
 * list-membership fields, and most of its properties carry a WABMapping number. Its email
 * addresses live in an EmailAddressCollection that stores them lower-cased and without duplicates.
 * ContactCollection holds contacts in an ArrayList filled through its internal Add, and offers
 * sorting by first name, lookup by email pattern, display-name pattern or string id, and a
 * hand-written enumerator over that same list. AddressBook.Contacts, Contact.Save and
 * Contact.Delete pass their work to GetContacts, SaveContact and DeleteContact, and each
 * constructor marks a new contact with IsNew.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace WABAddressBook
{
    /// <summary>
    /// The usage mask allows the attribute on every target kind except generic type parameters,
    /// because the generic-parameter bit is cleared from All.
    /// </summary>
    [AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
    class WABMappingAttribute: Attribute
    {
        /// <summary>
        /// Stores the given number unchanged, so each tagged member carries exactly the uint
        /// written in its attribute.
        /// </summary>
        public WABMappingAttribute(uint mapsTo)
        {
            mapping = mapsTo;
        }

        /// <summary>
        /// Public field, so code that reads the attribute through reflection gets the number
        /// straight from here.
        /// </summary>
        public uint mapping;
        
    }
    /// <summary>
    /// Backed by int, with Unspecified as 0, which is also the value an uninitialised Gender field
    /// would hold.
    /// </summary>
    public enum Gender: int
    {
        Male=1,
        Female=2,
        Unspecified=0
    }
    /// <summary>
    /// Wraps an collection of strings.
    /// </summary>
    public class EmailAddressCollection
    {
        /// <summary>
        /// Holds the addresses as lower-cased strings, so equality checks in Add and Remove compare
        /// lower-cased text.
        /// </summary>
        ArrayList col;

        public EmailAddressCollection()
        {
            col = new ArrayList();
        }

        /// <summary>
        /// Adds a new email in the collection.
        /// </summary>
        /// <param name="email">The email to be added.</param>
        public void Add(string email)
        {
            if (!col.Contains(email.ToLower()))
                col.Add(email.ToLower());
        }

        /// <summary>
        /// Removes an Email from the collection.
        /// </summary>
        /// <param name="email">The email to be removed.</param>
        public void Remove(string email)
        {
            // Lower-cases the argument so it matches the stored form, and passes null straight
            // through, which ArrayList.Remove treats as a search for a null entry.
            col.Remove(email == null ? null : email.ToLower());
        }

        /// <summary>
        /// Remove all the Email items from the collection.
        /// </summary>
        public void Clear()
        {
            col.Clear();
        }

        /// <summary>
        /// Gets the number of email addresses found in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return col.Count;
            }
        }

        /// <summary>
        /// Gets an Email from the collection.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Prefixes")]
        public string this[int index]
        {
            get
            {
                // Entries are already strings, so ToString just returns the stored text; an index
                // outside 0 to Count-1 makes the ArrayList throw.
                return col[index].ToString();
            }
            set
            {
                // Writes the value into that slot as given.
                col[index] = value;
            }
        }
    }

    public partial class Contact : IComparable
    {
        /// <summary>
        /// Stores the names as given and sends Email through EmailAddresses.Add, so the first
        /// address is kept lower-cased.
        /// </summary>
        public Contact(string FirstName, string Surname, string Email)
        {
            m_fname = FirstName;
            m_sname = Surname;
            m_email = new EmailAddressCollection();
            m_email.Add(Email);
            // Every new instance starts with IsNew set, whichever constructor builds it.
            this.IsNew = true;
            // Gender is set explicitly to Unspecified, the 0 member.
            m_Gender = Gender.Unspecified;
        }


        /// <summary>
        /// Leaves all names null, creates an empty address collection and marks the contact as new.
        /// </summary>
        public Contact()
        {
            m_email = new EmailAddressCollection();
            this.IsNew = true;
            m_Gender = Gender.Unspecified;
        }

        #region Internal helper members

        /// <summary>
        /// Internal marker that starts true in both constructors; only code inside this assembly
        /// can read or change it.
        /// </summary>
        internal bool IsNew;
        /// <summary>
        /// Internal string slots for other code in the assembly; nothing in this class fills them.
        /// </summary>
        internal string CachedPrimaryEmail;
        internal string CachedDisplayName;

        #endregion

        #region IComparable Members

        /// <summary>
        /// Orders contacts by FirstName using string.CompareTo, which ContactCollection.Sort relies
        /// on; for example "Anna" sorts before "Bob" because "Anna".CompareTo("Bob") is negative.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            Contact entry = obj as Contact;
            // The argument is cast with as, so the comparison reads the other object's m_fname
            // directly.
            return m_fname.CompareTo(entry.m_fname);
        }

        #endregion

        #region Properties

        private string m_fname;
        /// <summary>
        /// Each property in this region pairs a private backing field with plain get and set
        /// accessors plus a WABMapping number; the accessors do no checking or conversion.
        /// </summary>
        [WABMapping(973471774u)]
        public string FirstName
        {
            get
            {
                return m_fname;
            }
            set
            {
                m_fname = value;
            }
        }
        private string m_sname;
        [WABMapping(974192670u)]
        public string Surname
        {
            get
            {
                return m_sname;
            }
            set
            {
                m_sname = value;
            }
        }

        private EmailAddressCollection m_email;
        /// <summary>
        /// The setter swaps in a whole new collection, so code holding the old
        /// EmailAddressCollection keeps its own separate list.
        /// </summary>
        [WABMapping(978718750u)]
        public EmailAddressCollection EmailAddresses
        {
            get
            {
                return m_email;
            }
            set
            {
                m_email = value;
            }
        }
        private string m_dname;
        [WABMapping(805371934u)]
        public string DisplayName
        {
            get
            {
                return m_dname;
            }
            set
            {
                m_dname = value;
            }
        }
        private string m_title;
        [WABMapping(974585886u)]
        public string Title
        {
            get
            {
                return m_title;
            }
            set
            {
                m_title = value;
            }
        }
        private string m_nname;
        [WABMapping(978255902u)]
        public string NickName
        {
            get
            {
                return m_nname;
            }
            set
            {
                m_nname = value;
            }
        }
        private string m_mname;
        [WABMapping(977535006u)]
        public string MiddleName
        {
            get
            {
                return m_mname;
            }
            set
            {
                m_mname = value;
            }
        }
        private string m_cname;
        [WABMapping(974520350u)]
        public string CompanyName
        {
            get
            {
                return m_cname;
            }
            set
            {
                m_cname = value;
            }
        }
        private string m_hphone;
        [WABMapping(973668382u)]
        public string HomePhone
        {
            get
            {
                return m_hphone;
            }
            set
            {
                m_hphone = value;
            }
        }
        private string m_hfax;
        [WABMapping(975503390u)]
        public string HomeFax
        {
            get
            {
                return m_hfax;
            }
            set
            {
                m_hfax = value;
            }
        }
        private string m_mobile;
        [WABMapping(974913566u)]
        public string Mobile
        {
            get
            {
                return m_mobile;
            }
            set
            {
                m_mobile = value;
            }
        }
        private string m_bfax;
        [WABMapping(975437854u)]
        public string BusinessFax
        {
            get
            {
                return m_bfax;
            }
            set
            {
                m_bfax = value;
            }
        }
        private string m_bphone;
        [WABMapping(973602846u)]
        public string BusinessPhone
        {
            get
            {
                return m_bphone;
            }
            set
            {
                m_bphone = value;
            }
        }
        private string m_initials;
        [WABMapping(973733918u)]
        public string Initials
        {
            get
            {
                return m_initials;
            }
            set
            {
                m_initials = value;
            }
        }


        private string m_HomeAddressStreet;
        [WABMapping(979173406u)]
        public string HomeAddressStreet
        {
            get
            {
                return m_HomeAddressStreet;
            }
            set
            {
                m_HomeAddressStreet = value;
            }
        }
        private string m_HomeAddressStateOrProvince;
        [WABMapping(979107870u)]
        public string HomeAddressStateOrProvince
        {
            get
            {
                return m_HomeAddressStateOrProvince;
            }
            set
            {
                m_HomeAddressStateOrProvince = value;
            }
        }
        private string m_HomeAddressPostalCode;
        [WABMapping(979042334u)]
        public string HomeAddressPostalCode
        {
            get
            {
                return m_HomeAddressPostalCode;
            }
            set
            {
                m_HomeAddressPostalCode = value;
            }
        }
        private string m_HomeAddressCountry;
        [WABMapping(978976798u)]
        public string HomeAddressCountry
        {
            get
            {
                return m_HomeAddressCountry;
            }
            set
            {
                m_HomeAddressCountry = value;
            }
        }
        private string m_HomeAddressCity;
        [WABMapping(978911262u)]
        public string HomeAddressCity
        {
            get
            {
                return m_HomeAddressCity;
            }
            set
            {
                m_HomeAddressCity = value;
            }
        }
        private string m_PersonalHomePage;
        [WABMapping(978321438u)]
        public string PersonalHomePage
        {
            get
            {
                return m_PersonalHomePage;
            }
            set
            {
                m_PersonalHomePage = value;
            }
        }

        private string m_BusinessAddressStreet;
        [WABMapping(975765534u)]
        public string BusinessAddressStreet
        {
            get
            {
                return m_BusinessAddressStreet;
            }
            set
            {
                m_BusinessAddressStreet = value;
            }
        }
        private string m_BusinessAddressStateOrProvince;
        [WABMapping(975699998u)]
        public string BusinessAddressStateOrProvince
        {
            get
            {
                return m_BusinessAddressStateOrProvince;
            }
            set
            {
                m_BusinessAddressStateOrProvince = value;
            }
        }
        private string m_BusinessAddressPostalCode;
        [WABMapping(975831070u)]
        public string BusinessAddressPostalCode
        {
            get
            {
                return m_BusinessAddressPostalCode;
            }
            set
            {
                m_BusinessAddressPostalCode = value;
            }
        }
        private string m_BusinessAddressCountry;
        [WABMapping(975568926u)]
        public string BusinessAddressCountry
        {
            get
            {
                return m_BusinessAddressCountry;
            }
            set
            {
                m_BusinessAddressCountry = value;
            }
        }
        private string m_BusinessAddressCity;
        [WABMapping(975634462u)]
        public string BusinessAddressCity
        {
            get
            {
                return m_BusinessAddressCity;
            }
            set
            {
                m_BusinessAddressCity = value;
            }
        }

        private string m_BusinessHomePage;
        [WABMapping(978386974u)]
        public string BusinessHomePage
        {
            get
            {
                return m_BusinessHomePage;
            }
            set
            {
                m_BusinessHomePage = value;
            }
        }
        private string m_JobTitle;
        [WABMapping(977666078u)]
        public string JobTitle
        {
            get
            {
                return m_JobTitle;
            }
            set
            {
                m_JobTitle = value;
            }
        }

        private string m_Pager;
        [WABMapping(975241246u)]
        public string Pager
        {
            get
            {
                return m_Pager;
            }
            set
            {
                m_Pager = value;
            }
        }
        private string m_SpouseName;
        [WABMapping(977797150u)]
        public string SpouseName
        {
            get
            {
                return m_SpouseName;
            }
            set
            {
                m_SpouseName = value;
            }
        }
        private string m_ChildrensNames;
        [WABMapping(978849822u)]
        public string ChildrensNames
        {
            get
            {
                return m_ChildrensNames;
            }
            set
            {
                m_ChildrensNames = value;
            }
        }
        private string m_Department;
        [WABMapping(974651422u)]
        public string Department
        {
            get
            {
                return m_Department;
            }
            set
            {
                m_Department = value;
            }
        }
        private Gender m_Gender;
        [WABMapping(978124802u)]
        public Gender Gender
        {
            get
            {
                return m_Gender;
            }
            set
            {
                m_Gender = value;
            }
        }
        /// <summary>
        /// DateTime properties default to DateTime.MinValue until something assigns them.
        /// </summary>
        private DateTime m_Birthday;
        [WABMapping(977403968u)]
        public DateTime Birthday
        {
            get
            {
                return m_Birthday;
            }
            set
            {
                m_Birthday = value;
            }
        }
        private DateTime m_WeddingAnniversary;
        [WABMapping(977338432u)]
        public DateTime WeddingAnniversary
        {
            get
            {
                return m_WeddingAnniversary;
            }
            set
            {
                m_WeddingAnniversary = value;
            }
        }


        private DateTime m_LastModificationTime;
        [WABMapping(805830720u)]
        public DateTime LastModificationTime
        {
            get
            {
                return m_LastModificationTime;
            }
            set
            {
                m_LastModificationTime = value;
            }
        }

        private bool m_IsDistribution;
        public bool IsDistribution
        {
            // MarshalAs U1 makes the bool cross an interop boundary as a single byte rather than
            // the default four-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_IsDistribution;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_IsDistribution = value;
            }
        }

        private string m_Notes;
        [WABMapping(805568542u)]
        public string Notes
        {
            get
            {
                return m_Notes;
            }
            set
            {
                m_Notes = value;
            }
        }

        private string m_StringID;
        /// <summary>
        /// Has no WABMapping attribute, unlike most other properties; FindByStringID compares
        /// against this value.
        /// </summary>
        public string StringID
        {
            get
            {
                return m_StringID;
            }
            set
            {
                m_StringID = value;
            }
        }


        private double m_ID;
        /// <summary>
        /// The identifier is held as a double.
        /// </summary>
        [WABMapping(268370178u)]
        public double ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }


        #region Distribution List Specific Members

        private ArrayList m_Members;
        /// <summary>
        /// Created empty on first read, so the getter never returns null unless a caller assigns
        /// null through the setter; the list is untyped.
        /// </summary>
        public ArrayList Members
        {
            get
            {
                if (m_Members == null)
                    m_Members = new ArrayList();
                return m_Members;
            }
            set
            {
                m_Members = value;
            }
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes this instance to SaveContact and returns its result as a one-byte bool when
        /// marshalled.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Save()
        {
            return SaveContact(this);
        }
        /// <summary>
        /// Passes this instance to DeleteContact and returns its result the same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Delete()
        {
            return DeleteContact(this);
        }

        #endregion

    }

    /// <summary>
    /// Count, CopyTo, IsSynchronized and SyncRoot are explicit interface members, so callers must
    /// cast to ICollection to use them.
    /// </summary>
    public class ContactCollection : ICollection
    {

        public ContactCollection()
        {
            col = new ArrayList();
        }

        #region overhidden
        public virtual IEnumerator GetEnumerator()
        {
            // The enumerator receives the live ArrayList rather than a snapshot, so items added
            // during a loop are visible to it.
            return new Enumerator(col);
        }

        #endregion

        #region Utility Methods
        public void Sort()
        {
            // Uses each Contact's IComparable implementation, so the list ends up ordered by
            // FirstName in place.
            col.Sort();
        }

        /// <summary>
        /// Finds the first contact that matches a specific
        /// email string.
        /// </summary>
        /// <param name="regex">Regular expression.</param>
        /// <returns></returns>
        public Contact FindByEmail(string regex)
        {
            Contact result = null;
            Regex r = new Regex(regex, RegexOptions.IgnoreCase);
            // Walks contacts in list order and each contact's addresses in stored order, returning
            // the first contact with any matching address.
            for (int i = 0; i < col.Count; i++)
            {
                result = col[i] as Contact;
                for (int j = 0; j < result.EmailAddresses.Count; j++)
                {
                    if (r.IsMatch(result.EmailAddresses[j]))
                    {
                        return result;
                    }
                }
            }
            // Reached when no address of any contact matches, including when the collection is
            // empty.
            return null;
        }

        /// <summary>
        /// Finds the first contact that matches a specific
        /// contact name.
        /// </summary>
        /// <param name="regex">Regular expression.</param>
        /// <returns></returns>
        public Contact FindByDisplayName(string regex)
        {
            Contact result = null;
            // Same case-insensitive, unanchored matching as FindByEmail, applied to DisplayName.
            Regex r = new Regex(regex, RegexOptions.IgnoreCase);
            for (int i = 0; i < col.Count; i++)
            {
                result = col[i] as Contact;
                // The first contact in list order whose display name matches is returned; later
                // matches are never examined.
                if (r.IsMatch(result.DisplayName))
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a contact by its string id.
        /// </summary>
        /// <param name="stringID">The string id of the contact.</param>
        /// <returns></returns>
        public Contact FindByStringID(string stringID)
        {
            Contact result = null;
            // A linear scan that returns on the first hit, so if two contacts share a StringID the
            // earlier one in the list wins.
            for (int i = 0; i < col.Count; i++)
            {
                result = col[i] as Contact;
                // string.Equals compares ordinally and case-sensitively, so "Abc" does not match
                // "abc".
                if (result.StringID.Equals(stringID))
                {
                    return result;
                }
            }

            return null;
        }
 
        #endregion


        #region Enumerator implementation
        public class Enumerator : IEnumerator
        {
            ArrayList list;
            /// <summary>
            /// Starts at -1, before the first item; valid reading positions are 0 to list.Count-1.
            /// </summary>
            int Cursor;

            public Enumerator(ArrayList list)
            {
                this.list = list;
                Cursor = -1;
            }

            #region IEnumerator Members

            public virtual void Reset()
            {
                // Puts the cursor back before the first item, so the next MoveNext starts over at
                // index 0.
                Cursor = -1;
            }

            [return: MarshalAs(UnmanagedType.U1)]
            public virtual bool MoveNext()
            {
                // The cursor stops at list.Count; with two items MoveNext moves -1 to 0 (true), 0
                // to 1 (true), then 1 to 2 (false), and further calls stay at 2 and keep returning
                // false.
                if (Cursor < list.Count) Cursor++;

                // The end test reads list.Count on every call, so it follows the current size of
                // the shared list.
                return (Cursor != (list.Count));
            }

            public virtual object Current
            {
                get
                {
                    // Throws when reading before the first MoveNext or after the cursor has
                    // reached the end.
                    if ((Cursor < 0) || (Cursor == list.Count))
                    {
                        throw new InvalidOperationException();
                    }

                    return list[Cursor];
                }
            }

            #endregion
        }

        #endregion
 
        #region ICollection Members

        void ICollection.CopyTo(Array myArr, int index)
        {
            // Copy the ArrayList to the array.
            for (int i = 0; i < col.Count; i++)
            {
                // Writes items one after another starting at the caller's index, keeping list
                // order.
                myArr.SetValue(col[i], index);
                index++;

            }
        }

        bool ICollection.IsSynchronized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reports the collection as not synchronized; nothing here takes a lock.
                return false;
            }
        }
        object ICollection.SyncRoot
        {
            get
            {
                // The collection object itself is returned as the lock target.
                return (this);
            }
        }
        int ICollection.Count
        {
            get
            {
                return col.Count;
            }
        }

        #endregion

        #region Internals
        /// <summary>
        /// The single backing list shared by the enumerators, the find methods and
        /// GetInternalArrayList.
        /// </summary>
        ArrayList col;

        

        /// <summary>
        /// Appends without checking for duplicates or null; only code in the assembly can add
        /// contacts.
        /// </summary>
        internal void Add(Contact contact)
        {
            col.Add(contact);
        }

        internal ArrayList GetInternalArrayList()
        {
            // Returns the live list itself, so any change made through it also changes this
            // collection.
            return col;
        }

        #endregion
    }

    public partial class AddressBook
    {
        /// <summary>
        /// Sets up nothing; contacts are obtained only through the Contacts property.
        /// </summary>
        public AddressBook()
        {
        }

        public ContactCollection Contacts
        {
            get
            {
                // Calls GetContacts on every read, so each access of Contacts goes through that
                // method again.
                return GetContacts();
            }
        }
    }
}
