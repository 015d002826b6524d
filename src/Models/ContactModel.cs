/*
 * Holds the contact form's fields, which ContactViewModel binds to and posts as JSON to the
 * station.
 */
namespace ElnoRel.Models
{
    /// <summary>
    /// The contact form.
    /// </summary>
    public class ContactModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool Subscribe { get; set; }
        public string Message { get; set; }
    }
}
