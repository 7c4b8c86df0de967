/*
 * Supplies the fixed values the TCP listener reads: absolute file locations, the size of the
 * receive buffer, two prepared replies stored as hex text, and small integer result values. Every
 * member is a static read-only property whose getter returns a literal, so each read gives the
 * same value and nothing can change while the program runs. Most paths point at .pck files in one
 * shared data folder under the machine-wide program data directory, and the XML info file sits
 * there too. The log, the packet file and the statements file live elsewhere.
 */
namespace TCPListener
{
    /// <summary>
    /// Static, so it is never instantiated; callers read each value through the class name, as Main
    /// does with sizeOfBuffer and the two telegram strings.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The internal paths can be read only inside this assembly; the public ones further down
        /// are open to other assemblies as well.
        /// </summary>
        internal static string pathToInterharmonicParameters
        {
            get
            {
                // Backslashes are doubled because this is a regular, not verbatim, string literal;
                // each pair becomes one separator in the returned path.
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\Interharmonic.pck";
            }
        }

        internal static string pathToPhase1Data
        {
            get
            {
                // The three phase paths and the NPE path below differ only in the file name, so
                // moving the data folder means editing each getter separately.
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\Phase1.pck";
            }
        }

        internal static string pathToPhase2Data
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\Phase2.pck";
            }
        }
        internal static string pathToPhase3Data
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\Phase3.pck";
            }
        }
        internal static string pathToPhaseNPEData
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\PhaseNPE.pck";
            }
        }
        internal static string pathToAgregateData
        {
            get
            {
                // Like the other .pck getters, this one only returns a full path; nothing in this
                // class checks that the file exists.
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\AgregateData.pck";
            }
        }

        internal static string pathToPhazorParameters
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\phazor.pck";
            }
        }

        internal static string pathToHarmonicParameters
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\harmonic.pck";
            }
        }

        internal static string pathToMeasurementGraph
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\measurementGraph.pck";
            }
        }

        /// <summary>
        /// From here on the paths are public and readable from outside this assembly; this one and
        /// the info file still share the data folder of the internal ones.
        /// </summary>
        public static string pathToTimeGraphPackets
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\timeGraph.pck";
            }
        }

        public static string PathToAnalyzerInfo
        {
            get
            {
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\info.xml";
            }
        }

        public static string PathToLogger
        {
            get
            {
                // The log file sits one folder above the data folder, outside the shared .pck
                // location.
                return "C:\\ProgramData\\Telbetor\\Symulator\\TCPlogger.log";
            }
        }

        public static string PathToPackets
        {
            get
            {
                // This path sits directly at the drive root rather than in a program folder.
                return "C:\\TCPpackets.txt";
            }
        }

        public static string PathToFileWithStatements
        {
            get
            {
                // This path lies inside one user profile's desktop, so it resolves only on a
                // machine that has that profile and folder.
                return "C:\\Users\\tester\\Desktop\\symulatory\\myfile.txt";
            }
        }

        public static int sizeOfBuffer
        {
            get
            {
                // Main allocates a new buffer of this many bytes before every Receive, so one read
                // takes at most 6500 bytes; a longer request is left in the socket for the next
                // Receive and is then handled as a separate message.
                return 6500;
            }
        }


        public static string SendConfigurationTelegram
        {
            get
            {
                // Main turns this hex text into bytes and sends the result unchanged whenever a
                // transport request is recognised as send-configuration, so the reply never
                // depends on the request's content; an edit here changes the bytes on the wire
                // directly.
                return "b007ff060800a106015c07c30600a7069efa0600a7069efa0600b31956b40600af065efd0600bb065ef20600bf069ef05300a906042e20202020202020444952001000004267eb482e2e202020202020444952001000004267eb48504f494e54312020505143f20500004267eb484e4f524d20202020434647310300004367eb48bd0e3903b50631030000127978daad575d6f9b3014f5731ff70b505eb7129b429a4869a56acdd4496d14359926ed65a2e426b16a4c669cb4d9af9f4980609281a9e00181b9e7dc4fdf6b10425f10208e3c8411413d75ff8d18daaafb5cad2f908f36ea5d221bbda3503da14fa3e13812a187490f5b02b634a611bfe9908eb5a00b09c09f28df4888673e9face8332c692c852ff742dfee1ea7a38e25f79f6e3aae8df5cb711cecba3decc1253e219c446f20cef1dd5e584793eeb63e65fe0b6554eeac6dc4a4bf84d9c3fd4f80d75cffca1761c469109f5fbde9cc9e7fa88514fd90ad8fde25f039cc672b01f12a62f338c76ef88bcf7c1ec01896cab62d68ccf9d75f2022ed4baae2b076d0ba10f067033cd8151753b9098800b8a40c728635931a630e1f47d31d0f26be90d467752e950d2ac13407f26f3a4405f9c48512cd3aaeb4b5e8701071292236a54beeb37246eee25d188214bb6c9d7209e27c5653c8f744426cd649ddc4b3dd1aee37a5a25c301abc82c828190da98cc7919cae21a00b7a8c5157abb7190d0fe45b9f1d3906b687cf5ff039a9ec72980de50b8e1b22f659a9932d077b600f2ae54ff3ab109e11a25495759615f6648da89e95d1566d134b6d52211f23beccb39f6f5dd5b0ecfefff99ca4a958c37bbab6e41172496c5c678335cc95695003f3ade1f40d182bc20c140ebbbad77a75460c44b271f7f4da9b35d43a8d15aa2eabc27cd9ab528993869388b9d552dd928634e1b91262a484345372ec22053dd5f595e9a9cfcd899eb24b8e914b8e914b85b1d0d8156ce08ade7eccb2f24115f9c4cab460a338e12671cadb62a320a7cdba51ad1dbb6a0aeb1bc1ce1e0f1a797a6e027f9ca0b1fa747237c3b0e618fdc0d6003aeceaadee6b71a4590b6c7baf0f7f9321525d7c4a90980912bc97f36ae50cc5f0818fd8a424d0eff7c975df750abe66c7b743cc72c72d993dd56e0175629ac3bb12cb027f96c43323b9aa242166246e2549cf8cc4fba83bfbdf8d94a4d7464caedbb0a45f1358cfc492411b96105cc97265660a21add8e2d4d862942072d58a2d6e2b2cadd42da92e5cc38e405aa95cd24ae992566ad7c1adb0b452bb8ed3465c9c566ad7715bb1c5cb0670612a15fe490a63b9b07a7bf10f882dedf269cd0600a7069efa0600a7069efa0600b31956b40600af065efd0600bb065ef20600bf069ef05300a906042e20202020202020444952001000004267eb482e2e202020202020444952001000004267eb48504f494e54322020505143f20500004267eb484e4f524d202020204346476d0300004367eb48d4bf7503b5066d030000132978dab5575b6f9b3014e6b98ffb0528af55a94d2025525aa95a3b755257554da6497b99283949ac1ac38c9336fbf39b0997609a8289180f249873be73fb7c8e310c636080c10cd740063646f2fecba0c646de63f96b196f46287f8d4f7f270f110f5d8447c8e4b0210989d8e5000fcc05590800f68db0b58064e6b3c7157982254904f7c54e68f6f4fd76608add9bcb816321f5b26d1b39ce08b97086dee13d46afc00fc05d9d987b87ae373ea1fe33a1446ccd4d4485bf84d9ddcd0f8097cbc197ebfba934bff2791831122487570b2f73edbb62fdf64d009bc37cb6e290ac223a4f4add357bf6a9cf027880a5746d030a72f9f627f04879939bc8d632ab0b0ebfd7c0826d7531977b041e00138442891053a12096ea0fd174cb82479f0be2d3bac17731d50d156ad9aa12c0079032c9ef42a8c1c449a3afcabb20628247744a96cca7f5925c27db3004c1b7c53a6102f8e1b2e62a5f5309be8e53de24b36d0c376b95930b4a8217e0c523252111c94324a631046441d2146588e70adf6624ccb0373edd638c2d171dbee03425763dcd9af295b8353576556993ade77a6c8d1be5dfd7576ab84d1a95bdd5e28c9adddb8da4bb29371b17f7115b96452cb7a06c3b96f7319e9d36077372436253ec55ceb085da7c3027a5314555c37d73327d054aab6add0c4a5616ec34a90c7b063c4c9be5d0fe10c3196459ca445b726206bef065138de2150976c5532f673cf42ef0d01dc2a93b96dd9afb2c21b2102d7120c93ae0dbfbd263cf1a390d1eef4a7daed65add5b11059eb69d5d7a942773a2f4493394234292eb6cd4e2604c5331a759eabc6621a77969046b19c1dd8cec7b606107699941c798a945d4a7a5ca48ab24acb90169240cd7f03bd5e44813e5b4fd8f792a5b7aae6ceb95331b349d98b69f08b99aa7a576f068d329d243a787e3013a9bcf4f1ddd7468771df5b0d9417572ae36bacfd5716c2e90e5bedcfd49db7433f9a420d613c46827e7b6ca698aa10c0f5bb826e0791ebef01cbb126b71f2cc7256066e8ae25feb169087bd39bc49b122f107415c3d90612308d603711a41467a20eeb1e1ecbe947290511f39b9e8c313af25b1ae8e27e33e3cc1a81165a8e70ac6bdf862b7f8a255203cecc517a717945e788b9b89abd911702fccc5bd5017f7c25d1bf582d20b776dbb8fbcd8bd70d7767af1c52d0670652a55be482a63b9b27a75f20f9fe81bb9c6b20600a7069efa3f55";
            }
        }

        public static string SaveConfigurationPointsTelegram
        {
            get
            {
                // Sent the same way as the string above, but for a save-configuration transport
                // request; it too is fixed and independent of what the request carries.
                return "2a00ff06060047065eb3060047065eb3060047065eb3060047065eb3060027065e9b06005f065eb9e669";
            }
        }

        public static int CorrectCommand
        {
            get
            {
                // Result value grouped with WrongBlockCode (7) and FileSystemError (25); as
                // properties rather than const fields, these are read at run time instead of being
                // copied into calling assemblies.
                return 6;
            }
        }

        /// <summary>
        /// Error value for a block code that does not match the stored one.
        /// </summary>
        public static int WrongBlockCode
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// Error value of a failed memory card operation: no such file or folder, a name that
        /// exists already, or no open file.
        /// </summary>
        public static int FileSystemError
        {
            get
            {
                return 25;
            }
        }

        public static string pathToOscylogramPackets
        {
            get
            {
                // Declared last, but belongs with the other .pck paths in the shared data folder.
                return "C:\\ProgramData\\Telbetor\\Symulator\\Symulators\\PQM-711\\oscylograms.pck";
            }
        }

    }

  

}
