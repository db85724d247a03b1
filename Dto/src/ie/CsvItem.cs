/*
 * Contract for objects that supply their CSV header cells and their own row cells.
 */
using System.Collections.Generic;

namespace Dto.ie {
    public interface CsvItem {
        /**
		 * csv header.
		 */
        IList<string> GetCsvHeader();

        /**
		 * csv item.
		 */
        IList<string> ToCsvRow();
    }
}
