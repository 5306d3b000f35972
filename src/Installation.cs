/*
 * One-way failure flag: after Fail is called, Failed stays true for this instance.
 */
namespace Setup.Core
{
    public class Installation
    {
        public bool Failed { get; private set; }

        public void Fail()
        {
            this.Failed = true;
        }
    }
}
