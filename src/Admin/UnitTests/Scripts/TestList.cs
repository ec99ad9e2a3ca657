/*
 * Holds a test collection as one public list of UnitTest entries.
 */
using System.Collections.Generic;


namespace Assets.Admin.UnitTests.Scripts
{
    public class TestList
    {
        public List<UnitTest> Tests;
    }
}
