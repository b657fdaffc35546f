using BeldaZa.Support;
using System.Windows.Forms;

namespace BeldaZa.Testing {
public class TestSeries {
		public Series _Series;
		public Main _main;

        public TestSeries(Main main)
        {
			_main = main;
        }
        public bool XMLTesting()
        {
	        _Series = new Series(_main._Config);

		    //used to make a sample series with the right fromat
			_Series.Validate();
            if (_Series.XMLWrite(System.IO.Path.Combine(_main._Config.SeriesFileDir, "sampleSeries_writeTest.xml"))) {
                _main.PostResults("SUCCESS: XML write of series");
			} else {
				_main.PostResults("ERROR: XML write of series failed");
		   }
		    //verified the write operation by reloading the core series
           	if (_Series.XMLRead(System.IO.Path.Combine(_main._Config.SeriesFileDir, "sampleSeries_writeTest.xml"),true)) {
				_main.PostResults("SUCCESS: XML read of series");
			} else {
				_main.PostResults("ERROR: XML read of series failed");
		   }       
			return true;
		}//end XMLTesting
	} //end of class TestSeries
} //end of namespace
