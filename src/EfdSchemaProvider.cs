/*
 * Holds the EBML schema texts for EFD document-type versions 21 and 23 through 27 as verbatim
 * strings, and turns them into ElementSchema objects on request through an injected
 * DocumentLoader. Each string has a header block with the EBML limits, the DocType and its version
 * and read version, then an element block listing each element's name, hex ID, value type and
 * attributes such as card, parent and ordered. GetSchema picks one string by CodeKind and passes
 * it to the loader on every call, with nothing cached. GetAllSchemas walks schemaList, which the
 * constructor fills with the 21, 23, 24 and 25 strings only.
 */
using System;

namespace EfdReader
{
    /// <summary>
    /// Provides EBML schema strings for EFD file versions 21 and 23 through 27.
    /// Each schema string defines the expected EBML element hierarchy for parsing
    /// the corresponding EFD DocTypeVersion.
    /// </summary>
    public sealed class EfdSchemaProvider
    {
        /// <summary>
        /// Turns a schema string into an ElementSchema through ReadDocumentText. It is set once in
        /// the constructor and is the only way either public method produces a result. There is no
        /// null check, so a null loader is stored as given and only surfaces as a
        /// NullReferenceException at the first GetSchema or GetAllSchemas call.
        /// </summary>
        private readonly DocumentLoader documentLoader;

        /// <summary>
        /// Schema strings in the order GetAllSchemas returns them: index 0 is version 21, 1 is 23,
        /// 2 is 24 and 3 is 25. Versions 26 and 27 are not in it, so their schemas come only from
        /// GetSchema. The array is built once in the constructor; readonly fixes the reference, not
        /// the slots.
        /// </summary>
        private readonly string[] schemaList;

        /// <summary>
        /// Version 21 schema. In the element block, card:1 means exactly one, card:? at most one,
        /// card:* any number and card:+ at least one. Here Microprocessor must occur at least once
        /// and holds the ECU fields ECUAcronym through EraseMethod directly. YMEApplicability,
        /// TSBApplicability, Author and a single AudienceType sit at the top level. SWIL1 and SWIL2
        /// have no body. SourceFilename, CompressionMode, EncryptionMode, ChecksumDefinition,
        /// PhysicalBlock and Signature are attached to them and to LogicalBlock through their
        /// parent lists, so each is defined once for all three containers. Script is a string here.
        /// </summary>
        private readonly string schema21 = @"declare header {
	EBMLVersion := 1;
	EBMLReadVersion := 1;
	EBMLMaxIDLength := 2;
	EBMLMaxSizeLength := 8;
	DocType := ""efd"";
	DocTypeVersion := 21;
	DocTypeReadVersion := 21;
}

define elements {
	FileSignature := 204653 binary [ card:1; ]
	FileGeneratorName := 1046474E string [ card:1; ]
	FileGeneratorVersion := 10464756 string [ card:1; ]
	CreationTime := 10435254 uint [ card:1; ]

	YMEApplicability := 20594d container [ card:*; ] {
		Year := 4059 container [ card:1; ] {
			YearCode := 205941 uint [ card:1; ]
			YearName := 20594E string [ card:1; ]
		}
		Model := 404D container [ card:1; ] {
			ModelCode := 204D43 uint [ card:1; ]
			ModelName := 204D4E string [ card:1; ]
		}
		Engine := 20454E container [ card:?; ] {
			EngineCode := 10454E43 uint [ card:1; ]
			EngineName := 10454E4E string [ card:1; ]
		}
	}
	TSBApplicability := 205441 string [ card:*; ]
	
	Author := 204155 string [ card:1; ]
	AudienceType := 204154 uint [ card:1; ]
	Description := 204453 string [ card:?; ]
	
	Microprocessor := 205550 container [ card:+; ordered:NO; ] {
		AddScript := 10415343 container [ card:*; ]
		ReplaceScript := 10525343 container [ card:*; ]
		ECUAcronym := 10454143 string [ card:1;]
		ECUVariant := 10455641 uint [ card:1; ]
		ECUSupplier := 10455355 uint [ card:1; ]
		ECUClass := 1045444C string [ card:1; ]
		ECUIdentifier := 10454944 string [ card:1; ]
		TemplateVersion := 205456 uint [ card:1; ]
		SecurityUnlockScript := 205355 binary [ card:1; ]
		CANRequestFrame := 205245 uint [ card:1; ]
		CANResponseFrame := 205253 uint [ card:1; ]
		BroadcastFrame := 204253 uint [ card:*; ]
		ProtocolType := 205054 uint [ card:1; ]
		FlashProcessType := 204654 uint [ card:1; ]
		EraseMethod := 204552 uint [ card:1; ]

		LogicalBlock := 204C42 container [ card:+; ordered:NO; ] {
			SWIL1 := 204553 container [ card:?; ordered:NO; ]
			SWIL2 := 205053 container [ card:?; ordered:NO; ]

			LogicalBlockType := 104C4254 uint [ card:1; ]
			AddressRange := 204152 container [ card:+; ] {
				StartAddress := 205341 uint [ card:1; ]
				EndAddress := 204541 uint [ card:1; ]
			}
		}
	}

	Comment := 20434F string [ level:0; parent:Microprocessor; card:*; ]

	PartNumberDefinition := 10504E44 container [ parent:Microprocessor,LogicalBlock; card:?; ] {
		PartNumber := 20504E string [ card:1; ]
		PartNumberType := 10504E54 uint [ card:1; ]
		SupercedencePartNumber := 205350 string [ card:*; ]
	}

	SourceFilename := 205346 string [ parent:SWIL1,SWIL2,LogicalBlock; card:+; ]

	CompressionMode := 20434D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	EncryptionMode := 20454D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	ChecksumDefinition := 204353 container [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ] {
		ChecksumType := 204354 uint [ card:1; ]
		Checksum := 4043 binary [ card:?; ]
	}

	PhysicalBlock := 205042 container [ parent:SWIL1,SWIL2,LogicalBlock; card:+; ] {
		Address := 4041 uint [ card:1; ]
		CodeData := 204344 binary [ card:1; ]
	}

	Signature := 205349 binary [ parent:SWIL1,SWIL2,LogicalBlock; card:?; ]

	ScriptType := 205354 uint [	parent:AddScript,ReplaceScript; card:1; ]
	Script := 4053 string [	parent:AddScript,ReplaceScript; card:1; ]
}";

        /// <summary>
        /// Version 23 schema. It adds LicenseDefinition, HardwareType, a uint MinimumVersion and
        /// the PluginMicroprocessor container, and Microprocessor drops to card:*, so a file may
        /// have none. The ECU identity fields and TemplateVersion move to the top level with a
        /// parent list of Microprocessor and PluginMicroprocessor, so both containers share one
        /// definition and one ID for each. Inside Microprocessor, BusType, SubnetType and the
        /// SourceFile container with its MD5 field appear. LogicalBlock gains
        /// UpdateControlDefinition and BinaryDifferenceBlock, AudienceType becomes card:*,
        /// ChecksumDefinition becomes optional and may sit under Microprocessor, and Script changes
        /// from string to binary.
        /// </summary>
        private readonly string schema23 = @"declare header {
	EBMLVersion := 1;
	EBMLReadVersion := 1;
	EBMLMaxIDWidth := 2;
	EBMLMaxSizeWidth := 8;
	DocType := ""efd"";
	DocTypeVersion := 23;
	DocTypeReadVersion := 23;
}

define elements {
	FileSignature := 204653 binary [ card:1; ]
	FileGeneratorName := 1046474E string [ card:1; ]
	FileGeneratorVersion := 10464756 string [ card:1; ]
	CreationTime := 10435254 uint [ card:1; ]
	
	LicenseDefinition := 204C44 container [ card:*; ] {
		LicenseType := 204C54 uint [ card:1; ]
		License := 404C binary [ card:1; ]
	}

	YMEApplicability := 20594d container [ card:*; ] {
		Year := 4059 container [ card:1; ] {
			YearCode := 205941 uint [ card:1; ]
			YearName := 20594E string [ card:1; ]
		}
		Model := 404D container [ card:1; ] {
			ModelCode := 204D43 uint [ card:1; ]
			ModelName := 204D4E string [ card:1; ]
		}
		Engine := 20454E container [ card:?; ] {
			EngineCode := 10454E43 uint [ card:1; ]
			EngineName := 10454E4E string [ card:1; ]
		}
	}
	TSBApplicability := 205441 string [ card:*; ]
	
	Author := 204155 string [ card:1; ]
	AudienceType := 204154 uint [ card:*; ]
	HardwareType := 204854 uint [ card:*; ]
	MinimumVersion := 204D56 uint [ card:?; ]
	Description := 204453 string [ card:?; ]
	
	Microprocessor := 205550 container [ card:*; ordered:NO; ] {
		AddScript := 10415343 container [ card:*; ]
		ReplaceScript := 10525343 container [ card:*; ]
		SecurityUnlockScript := 205355 binary [ card:1; ]
		CANRequestFrame := 205245 uint [ card:1; ]
		CANResponseFrame := 205253 uint [ card:1; ]
		BroadcastFrame := 204253 uint [ card:*; ]
		BusType := 204254 uint [ card:1; ]
		SubnetType := 10534E54 uint [ card:1; ]
		ProtocolType := 205054 uint [ card:1; ]
		FlashProcessType := 204654 uint [ card:1; ]
		EraseMethod := 204552 uint [ card:1; ]
		
		SourceFile := 10534649 container [ card:+; ] {
			SourceFileType := 10534654 uint [ card:1; ]
			SourceFileName := 1053464E string [ card:1; ]
			SourceFileMD5 := 1053464D binary [ card:1; ]
		}
		
		LogicalBlock := 204C42 container [ card:+; ordered:NO; ] {
			SWIL1 := 204553 container [ card:?; ordered:NO; ]
			SWIL2 := 205053 container [ card:?; ordered:NO; ]

			LogicalBlockType := 104C4254 uint [ card:1; ]
			AddressRange := 204152 container [ card:+; ] {
				StartAddress := 205341 uint [ card:1; ]
				EndAddress := 204541 uint [ card:1; ]
			}
			
			UpdateControlDefinition := 10554344 container [ card:?; ] {
				UpdateControlType := 10554354 uint [ card:1; ]
				Hash := 4048 binary [ card:?; ]
				LogicalBlockIndex := 104C4249 uint [ card:? ]
			}
			
			BinaryDifferenceBlock := 10424442 container [ card:?; ] {
				BinaryDifferenceType := 10424454 uint [ card:1; ]
				BinaryDifferenceData := 10424444 uint [ card:1; ]
			}
		}
	}
	
	PluginMicroprocessor := 10505550 container [ card:*; ordered:NO; ] {
		ProcessPlugin := 205050 binary [ card:1; ]
		FlashFile := 204646 binary [ card:1; ]
	}
	
	ECUAcronym := 10454143 string [ parent:Microprocessor,PluginMicroprocessor; card:1;]
	ECUVariant := 10455641 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUSupplier := 10455355 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUClass := 1045444C string [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUIdentifier := 10454944 string [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	TemplateVersion := 205456 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]

	Comment := 20434F string [ level:0; parent:Microprocessor; card:*; ]

	PartNumberDefinition := 10504E44 container [ parent:Microprocessor,LogicalBlock,PluginMicroprocessor; card:?; ] {
		PartNumber := 20504E string [ card:1; ]
		PartNumberType := 10504E54 uint [ card:1; ]
		SupercedencePartNumber := 205350 string [ card:*; ]
	}

	CompressionMode := 20434D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	EncryptionMode := 20454D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	ChecksumDefinition := 204353 container [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock; card:?; ] {
		ChecksumType := 204354 uint [ card:1; ]
		Checksum := 4043 binary [ card:?; ]
	}

	PhysicalBlock := 205042 container [ parent:SWIL1,SWIL2,LogicalBlock; card:+; ] {
		Address := 4041 uint [ card:1; ]
		CodeData := 204344 binary [ card:1; ]
	}

	Signature := 205349 binary [ parent:PluginMicroprocessor,SWIL1,SWIL2,LogicalBlock; card:?; ]

	ScriptType := 205354 uint [	parent:AddScript,ReplaceScript; card:1; ]
	Script := 4053 binary [	parent:AddScript,ReplaceScript; card:1; ]
}";

        /// <summary>
        /// Version 24 schema. The top-level FileGeneratorName, FileGeneratorVersion, CreationTime
        /// and Author are gone; their IDs 1046474E, 10464756, 10435254 and 204155 now belong to
        /// ApplicationName, ApplicationVersion, DateTime and Author inside AuditLog's LogEntry,
        /// which needs at least one entry. YMEApplicability moves into the optional DWB container,
        /// MinimumVersion becomes a repeatable string, and Comment becomes a plain top-level
        /// element. New are PropertyDefinition, VersionDefinition and PhysicalBlock's required
        /// UncompressedLength. Name and PhoneNumber fill the bodiless ChryslerReleaseEngineer and
        /// SupplierReleaseEngineer containers through their parent lists, and ID 205350 is now
        /// named OldPartNumber.
        /// </summary>
        private readonly string schema24 = @"declare header {
	EBMLVersion := 1;
	EBMLReadVersion := 1;
	EBMLMaxIDWidth := 2;
	EBMLMaxSizeWidth := 8;
	DocType := ""efd"";
	DocTypeVersion := 24;
	DocTypeReadVersion := 24;
}

define elements {
	FileSignature := 204653 binary [ card:1; ]
	
	LicenseDefinition := 204C44 container [ card:*; ] {
		LicenseType := 204C54 uint [ card:1; ]
		License := 404C binary [ card:1; ]
	}

	
	AudienceType := 204154 uint [ card:*; ]
	HardwareType := 204854 uint [ card:*; ]
	MinimumVersion := 204D56 string [ card:*; ]
	AutoFlashDisabled := 10414644 uint [ card:?; ]
	Description := 204453 string [ card:?; ]
	PreFlashMessage := 1050524D string [ card:?; ]
	PostFlashMessage := 10504F4D string [ card:?; ]
	Comment := 20434F string [ card:*; ]
	
	Microprocessor := 205550 container [ card:*; ordered:NO; ] {
		AddScript := 10415343 container [ card:*; ]
		ReplaceScript := 10525343 container [ card:*; ]
		SecurityUnlockScript := 205355 binary [ card:1; ]
		CANRequestFrame := 205245 uint [ card:1; ]
		CANResponseFrame := 205253 uint [ card:1; ]
		BroadcastFrame := 204253 uint [ card:*; ]
		BusType := 204254 uint [ card:1; ]
		SubnetType := 10534E54 uint [ card:1; ]
		ProtocolType := 205054 uint [ card:1; ]
		FlashProcessType := 204654 uint [ card:1; ]
		EraseMethod := 204552 uint [ card:1; ]
		
		SourceFile := 10534649 container [ card:+; ] {
			SourceFileType := 10534654 uint [ card:1; ]
			SourceFileName := 1053464E string [ card:1; ]
			SourceFileMD5 := 1053464D binary [ card:1; ]
		}
		
		PropertyDefinition := 205044 container [ card:*; ] {
			PropertyName := 1050514E string [ card:1; ]
			PropertyValue := 10505256 string [ card:1; ]
		}

		LogicalBlock := 204C42 container [ card:+; ordered:NO; ] {
			LogicalBlockType := 104C4254 uint [ card:1; ]
			AddressRange := 204152 container [ card:+; ] {
				StartAddress := 205341 uint [ card:1; ]
				EndAddress := 204541 uint [ card:1; ]
			}

			UpdateControlDefinition := 10554344 container [ card:?; ] {
				UpdateControlType := 10554354 uint [ card:1; ]
				Hash := 4048 binary [ card:?; ]
				LogicalBlockIndex := 104C4249 uint [ card:? ]
			}
			
			SWIL1 := 204553 container [ card:?; ordered:NO; ]
			SWIL2 := 205053 container [ card:?; ordered:NO; ]
			
			BinaryDifferenceBlock := 10424442 container [ card:?; ] {
				BinaryDifferenceType := 10424454 uint [ card:1; ]
				BinaryDifferenceData := 10424444 uint [ card:1; ]
			}
		}
	}
	
	PluginMicroprocessor := 10505550 container [ card:*; ordered:NO; ] {
		ProcessPlugin := 205050 binary [ card:1; ]
		FlashFile := 204646 binary [ card:1; ]
	}
	
	DWB := 10445742 container [ card:?; ] {
		ApplicationDisableMask := 1041444D uint [ card:?; ] 
		ApproximateFlashTime := 10414654 uint [ card:?;]
		YMEApplicability := 20594d container [ card:*; ] {
			Year := 4059 container [ card:1; ] {
				YearCode := 205941 uint [ card:1; ]
				YearName := 20594E string [ card:1; ]
			}
			Model := 404D container [ card:1; ] {
				ModelCode := 204D43 uint [ card:1; ]
				ModelName := 204D4E string [ card:1; ]
			}
			Engine := 20454E container [ card:?; ] {
				EngineCode := 10454E43 uint [ card:1; ]
				EngineName := 10454E4E string [ card:1; ]
			}
		}
	
		ChangeNoticeNumber := 10434E4E string [ card:?; ]
		SupplimentalText := 10535554 string [ card:?; ]
		SalesCode := 205343 string [ card:+; ]
		CalibrationDescription := 10434C44 string [ card:1; ]
		PurposeDescription := 205044 string [ card:1; ]
		ChryslerReleaseEngineer := 10435245 container [ card:1; ]
		SupplierReleaseEngineer := 10535245 container [ card:?; ]
		VehicleCount := 205643 uint [ card:1; ]
		FlashClassification := 204643 uint [ card:1; ]
  		ServiceDocument := 205344 string [ card:?; ]
	}


	AuditLog := 20414C container [ card:1; ] {
		LogEntry := 204C45 container [ card:+; ] {		
			Author := 204155 string [ card:1; ]
			DateTime := 10435254 uint [ card:1; ]
			ApplicationName := 1046474E string [ card:1; ]
			ApplicationVersion := 10464756 string [ card:1; ]
			ChangeDescription := 10434144 string [ card:1; ]
		}
	}

	ECUAcronym := 10454143 string [ parent:Microprocessor,PluginMicroprocessor; card:1;]
	ECUVariant := 10455641 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUSupplier := 10455355 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUClass := 1045444C string [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUIdentifier := 10454944 string [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	TemplateVersion := 205456 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]

	PartNumberDefinition := 10504E44 container [ parent:Microprocessor,PluginMicroprocessor; card:?; ] {
		PartNumber := 20504E string [ card:1; ]
		PartNumberType := 10504E54 uint [ card:1; ]
		OldPartNumber := 205350 string [ card:*; ]
		GenericPartNumber := 1047504E string [ card:*; ]
	}

	VersionDefinition := 205644 container [ parent:Microprocessor,PluginMicroprocessor; card:?; ] {
		SoftwareVersion := 10535756 string [ card:1; ]
		HardwareVersion := 10485756 string [ card:1; ]
		SoftwareNumber := 1053574E string [ card:1; ]
		HardwareNumber := 1048574E string [ card:1; ]
		OldSoftwareVersion := 104F5356 string [ card:*; ]
		OldHardwareVersion := 104F4856 string [ card:*; ]
		OldSoftwareNumber := 104F534E string [ card:*; ]
		OldHardwareNumber :=104F484E string [ card:*; ]
	}

	CompressionMode := 20434D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	EncryptionMode := 20454D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	ChecksumDefinition := 204353 container [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock; card:1; ] {
		ChecksumType := 204354 uint [ card:1; ]
		Checksum := 4043 binary [ card:?; ]
	}

	PhysicalBlock := 205042 container [ parent:SWIL1,SWIL2,LogicalBlock; card:+; ] {
		Address := 4041 uint [ card:1; ]
		UncompressedLength := 20554C uint [ card:1; ]
		CodeData := 204344 binary [ card:1; ]
	}

	Signature := 205349 binary [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock,PluginMicroprocessor; card:?; ]

	ScriptType := 205354 uint [ parent:AddScript,ReplaceScript; card:1; ]
	Script := 4053 binary [ parent:AddScript,ReplaceScript; card:1; ]

	Name := 204E41 string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
	PhoneNumber := 1050484E string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
}";

        /// <summary>
        /// Version 25 schema. Its element block defines the same elements, IDs, types and
        /// attributes as schema24. The header's DocTypeVersion and DocTypeReadVersion of 25 are
        /// what set it apart. An element change meant for both versions therefore has to be made in
        /// both strings, because nothing here derives one from the other.
        /// </summary>
        private readonly string schema25 = @"declare header {
	EBMLVersion := 1;
	EBMLReadVersion := 1;
	EBMLMaxIDWidth := 2;
	EBMLMaxSizeWidth := 8;
	DocType := ""efd"";
	DocTypeVersion := 25;
	DocTypeReadVersion := 25;
}

define elements {
	FileSignature := 204653 binary [ card:1; ]
	
	LicenseDefinition := 204C44 container [ card:*; ] {
		LicenseType := 204C54 uint [ card:1; ]
		License := 404C binary [ card:1; ]
	}

	
	AudienceType := 204154 uint [ card:*; ]
	HardwareType := 204854 uint [ card:*; ]
	MinimumVersion := 204D56 string [ card:*; ]
	AutoFlashDisabled := 10414644 uint [ card:?; ]
	Description := 204453 string [ card:?; ]
	PreFlashMessage := 1050524D string [ card:?; ]
	PostFlashMessage := 10504F4D string [ card:?; ]
	Comment := 20434F string [ card:*; ]
	
	Microprocessor := 205550 container [ card:*; ordered:NO; ] {
		AddScript := 10415343 container [ card:*; ]
		ReplaceScript := 10525343 container [ card:*; ]
		SecurityUnlockScript := 205355 binary [ card:1; ]
		CANRequestFrame := 205245 uint [ card:1; ]
		CANResponseFrame := 205253 uint [ card:1; ]
		BroadcastFrame := 204253 uint [ card:*; ]
		BusType := 204254 uint [ card:1; ]
		SubnetType := 10534E54 uint [ card:1; ]
		ProtocolType := 205054 uint [ card:1; ]
		FlashProcessType := 204654 uint [ card:1; ]
		EraseMethod := 204552 uint [ card:1; ]
		
		SourceFile := 10534649 container [ card:+; ] {
			SourceFileType := 10534654 uint [ card:1; ]
			SourceFileName := 1053464E string [ card:1; ]
			SourceFileMD5 := 1053464D binary [ card:1; ]
		}
		
		PropertyDefinition := 205044 container [ card:*; ] {
			PropertyName := 1050514E string [ card:1; ]
			PropertyValue := 10505256 string [ card:1; ]
		}

		LogicalBlock := 204C42 container [ card:+; ordered:NO; ] {
			LogicalBlockType := 104C4254 uint [ card:1; ]
			AddressRange := 204152 container [ card:+; ] {
				StartAddress := 205341 uint [ card:1; ]
				EndAddress := 204541 uint [ card:1; ]
			}

			UpdateControlDefinition := 10554344 container [ card:?; ] {
				UpdateControlType := 10554354 uint [ card:1; ]
				Hash := 4048 binary [ card:?; ]
				LogicalBlockIndex := 104C4249 uint [ card:? ]
			}
			
			SWIL1 := 204553 container [ card:?; ordered:NO; ]
			SWIL2 := 205053 container [ card:?; ordered:NO; ]
			
			BinaryDifferenceBlock := 10424442 container [ card:?; ] {
				BinaryDifferenceType := 10424454 uint [ card:1; ]
				BinaryDifferenceData := 10424444 uint [ card:1; ]
			}
		}
	}
	
	PluginMicroprocessor := 10505550 container [ card:*; ordered:NO; ] {
		ProcessPlugin := 205050 binary [ card:1; ]
		FlashFile := 204646 binary [ card:1; ]
	}
	
	DWB := 10445742 container [ card:?; ] {
		ApplicationDisableMask := 1041444D uint [ card:?; ] 
		ApproximateFlashTime := 10414654 uint [ card:?;]
		YMEApplicability := 20594d container [ card:*; ] {
			Year := 4059 container [ card:1; ] {
				YearCode := 205941 uint [ card:1; ]
				YearName := 20594E string [ card:1; ]
			}
			Model := 404D container [ card:1; ] {
				ModelCode := 204D43 uint [ card:1; ]
				ModelName := 204D4E string [ card:1; ]
			}
			Engine := 20454E container [ card:?; ] {
				EngineCode := 10454E43 uint [ card:1; ]
				EngineName := 10454E4E string [ card:1; ]
			}
		}
	
		ChangeNoticeNumber := 10434E4E string [ card:?; ]
		SupplimentalText := 10535554 string [ card:?; ]
		SalesCode := 205343 string [ card:+; ]
		CalibrationDescription := 10434C44 string [ card:1; ]
		PurposeDescription := 205044 string [ card:1; ]
		ChryslerReleaseEngineer := 10435245 container [ card:1; ]
		SupplierReleaseEngineer := 10535245 container [ card:?; ]
		VehicleCount := 205643 uint [ card:1; ]
		FlashClassification := 204643 uint [ card:1; ]
		ServiceDocument := 205344 string [ card:?; ]
	}


	AuditLog := 20414C container [ card:1; ] {
		LogEntry := 204C45 container [ card:+; ] {		
			Author := 204155 string [ card:1; ]
			DateTime := 10435254 uint [ card:1; ]
			ApplicationName := 1046474E string [ card:1; ]
			ApplicationVersion := 10464756 string [ card:1; ]
			ChangeDescription := 10434144 string [ card:1; ]
		}
	}

	ECUAcronym := 10454143 string [ parent:Microprocessor,PluginMicroprocessor; card:1;]
	ECUVariant := 10455641 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUSupplier := 10455355 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUClass := 1045444C string [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	ECUIdentifier := 10454944 string [ parent:Microprocessor,PluginMicroprocessor; card:1; ]
	TemplateVersion := 205456 uint [ parent:Microprocessor,PluginMicroprocessor; card:1; ]

	PartNumberDefinition := 10504E44 container [ parent:Microprocessor,PluginMicroprocessor; card:?; ] {
		PartNumber := 20504E string [ card:1; ]
		PartNumberType := 10504E54 uint [ card:1; ]
		OldPartNumber := 205350 string [ card:*; ]
		GenericPartNumber := 1047504E string [ card:*; ]
	}

	VersionDefinition := 205644 container [ parent:Microprocessor,PluginMicroprocessor; card:?; ] {
		SoftwareVersion := 10535756 string [ card:1; ]
		HardwareVersion := 10485756 string [ card:1; ]
		SoftwareNumber := 1053574E string [ card:1; ]
		HardwareNumber := 1048574E string [ card:1; ]
		OldSoftwareVersion := 104F5356 string [ card:*; ]
		OldHardwareVersion := 104F4856 string [ card:*; ]
		OldSoftwareNumber := 104F534E string [ card:*; ]
		OldHardwareNumber :=104F484E string [ card:*; ]
	}

	CompressionMode := 20434D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	EncryptionMode := 20454D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	ChecksumDefinition := 204353 container [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock; card:1; ] {
		ChecksumType := 204354 uint [ card:1; ]
		Checksum := 4043 binary [ card:?; ]
	}

	PhysicalBlock := 205042 container [ parent:SWIL1,SWIL2,LogicalBlock; card:+; ] {
		Address := 4041 uint [ card:1; ]
		UncompressedLength := 20554C uint [ card:1; ]
		CodeData := 204344 binary [ card:1; ]
	}

	Signature := 205349 binary [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock,PluginMicroprocessor; card:?; ]

	ScriptType := 205354 uint [ parent:AddScript,ReplaceScript; card:1; ]
	Script := 4053 binary [ parent:AddScript,ReplaceScript; card:1; ]

	Name := 204E41 string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
	PhoneNumber := 1050484E string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
}";

        /// <summary>
        /// Version 26 schema. Microprocessor gains enc:YES. PluginMicroprocessor is replaced by
        /// ScriptedMicroprocessor, ID 20534D and also enc:YES, whose only inner element is
        /// ProcessScript, and FlashFile is declared at the top level with ScriptedMicroprocessor as
        /// its parent. ECUIdentifier, TemplateVersion and VersionDefinition are now allowed only
        /// under Microprocessor. ECUAcronym, ECUVariant, ECUSupplier, ECUClass and
        /// PartNumberDefinition also apply to ScriptedMicroprocessor. UncompressedLength becomes
        /// optional, Script returns to string, DWB gains LaborOpNumber, and PurposeDescription
        /// takes ID 10505552.
        /// </summary>
        private readonly string schema26 = @"declare header {
	EBMLVersion := 1;
	EBMLReadVersion := 1;
	EBMLMaxIDWidth := 2;
	EBMLMaxSizeWidth := 8;
	DocType := ""efd"";
	DocTypeVersion := 26;
	DocTypeReadVersion := 26;
}

define elements {
	FileSignature := 204653 binary [ card:1; ]
	
	LicenseDefinition := 204C44 container [ card:*; ] {
		LicenseType := 204C54 uint [ card:1; ]
		License := 404C binary [ card:1; ]
	}

	AudienceType := 204154 uint [ card:*; ]
	HardwareType := 204854 uint [ card:*; ]
	MinimumVersion := 204D56 string [ card:*; ]
	AutoFlashDisabled := 10414644 uint [ card:?; ]
	Description := 204453 string [ card:?; ]
	PreFlashMessage := 1050524D string [ card:?; ]
	PostFlashMessage := 10504F4D string [ card:?; ]
	Comment := 20434F string [ card:*; ]

	Microprocessor := 205550 container [ card:*; ordered:NO; enc:YES; ] {
		AddScript := 10415343 container [ card:*; ]
		ReplaceScript := 10525343 container [ card:*; ]
		SecurityUnlockScript := 205355 binary [ card:1; ]
		CANRequestFrame := 205245 uint [ card:1; ]
		CANResponseFrame := 205253 uint [ card:1; ]
		BroadcastFrame := 204253 uint [ card:*; ]
		BusType := 204254 uint [ card:1; ]
		SubnetType := 10534E54 uint [ card:1; ]
		ProtocolType := 205054 uint [ card:1; ]
		FlashProcessType := 204654 uint [ card:1; ]
		EraseMethod := 204552 uint [ card:1; ]

		SourceFile := 10534649 container [ card:+; ] {
			SourceFileType := 10534654 uint [ card:1; ]
			SourceFileName := 1053464E string [ card:1; ]
			SourceFileMD5 := 1053464D binary [ card:1; ]
		}

		PropertyDefinition := 205044 container [ card:*; ] {
			PropertyName := 1050514E string [ card:1; ]
			PropertyValue := 10505256 string [ card:1; ]
		}

		LogicalBlock := 204C42 container [ card:+; ordered:NO; ] {
			LogicalBlockType := 104C4254 uint [ card:1; ]
			AddressRange := 204152 container [ card:+; ] {
				StartAddress := 205341 uint [ card:1; ]
				EndAddress := 204541 uint [ card:1; ]
			}

			UpdateControlDefinition := 10554344 container [ card:?; ] {
				UpdateControlType := 10554354 uint [ card:1; ]
				Hash := 4048 binary [ card:?; ]
				LogicalBlockIndex := 104C4249 uint [ card:? ]
			}

			SWIL1 := 204553 container [ card:?; ordered:NO; ]
			SWIL2 := 205053 container [ card:?; ordered:NO; ]

			BinaryDifferenceBlock := 10424442 container [ card:?; ] {
				BinaryDifferenceType := 10424454 uint [ card:1; ]
				BinaryDifferenceData := 10424444 uint [ card:1; ]
			}
		}
	}

	ScriptedMicroprocessor := 20534D container [ card:*; ordered:NO; enc:YES; ] {
		ProcessScript := 10505343 binary [ card:1; ]
	}

	DWB := 10445742 container [ card:?; ] {
		ApplicationDisableMask := 1041444D uint [ card:?; ]
		ApproximateFlashTime := 10414654 uint [ card:?; ]
		YMEApplicability := 20594d container [ card:*; ] {
			Year := 4059 container [ card:1; ] {
				YearCode := 205941 uint [ card:1; ]
				YearName := 20594E string [ card:1; ]
			}
			Model := 404D container [ card:1; ] {
				ModelCode := 204D43 uint [ card:1; ]
				ModelName := 204D4E string [ card:1; ]
			}
			Engine := 20454E container [ card:?; ] {
				EngineCode := 10454E43 uint [ card:1; ]
				EngineName := 10454E4E string [ card:1; ]
			}
		}

		ChangeNoticeNumber := 10434E4E string [ card:?; ]
		SupplimentalText := 10535554 string [ card:?; ]
		SalesCode := 205343 string [ card:+; ]
		CalibrationDescription := 10434C44 string [ card:1; ]
		PurposeDescription := 10505552 string [ card:1; ]
		ChryslerReleaseEngineer := 10435245 container [ card:1; ]
		SupplierReleaseEngineer := 10535245 container [ card:?; ]
		VehicleCount := 205643 uint [ card:1; ]
		FlashClassification := 204643 uint [ card:1; ]
		ServiceDocument := 205344 string [ card:?; ]
		LaborOpNumber := 104C4F4E string [ card:?; ]
	}

	AuditLog := 20414C container [ card:1; ] {
		LogEntry := 204C45 container [ card:+; ] {
			Author := 204155 string [ card:1; ]
			DateTime := 10435254 uint [ card:1; ]
			ApplicationName := 1046474E string [ card:1; ]
			ApplicationVersion := 10464756 string [ card:1; ]
			ChangeDescription := 10434144 string [ card:1; ]
		}
	}

	ECUAcronym := 10454143 string [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUVariant := 10455641 uint [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUSupplier := 10455355 uint [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUClass := 1045444C string [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUIdentifier := 10454944 string [ parent:Microprocessor; card:1; ]
	TemplateVersion := 205456 uint [ parent:Microprocessor; card:1; ]

	PartNumberDefinition := 10504E44 container [ parent:Microprocessor,ScriptedMicroprocessor; card:?; ] {
		PartNumber := 20504E string [ card:1; ]
		PartNumberType := 10504E54 uint [ card:1; ]
		OldPartNumber := 205350 string [ card:*; ]
		GenericPartNumber := 1047504E string [ card:*; ]
	}

	VersionDefinition := 205644 container [ parent:Microprocessor; card:?; ] {
		SoftwareVersion := 10535756 string [ card:1; ]
		HardwareVersion := 10485756 string [ card:1; ]
		SoftwareNumber := 1053574E string [ card:1; ]
		HardwareNumber := 1048574E string [ card:1; ]
		OldSoftwareVersion := 104F5356 string [ card:*; ]
		OldHardwareVersion := 104F4856 string [ card:*; ]
		OldSoftwareNumber := 104F534E string [ card:*; ]
		OldHardwareNumber :=104F484E string [ card:*; ]
	}

	CompressionMode := 20434D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	EncryptionMode := 20454D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	ChecksumDefinition := 204353 container [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock; card:1; ] {
		ChecksumType := 204354 uint [ card:1; ]
		Checksum := 4043 binary [ card:?; ]
	}

	PhysicalBlock := 205042 container [ parent:SWIL1,SWIL2,LogicalBlock; card:+; ] {
		Address := 4041 uint [ card:1; ]
		UncompressedLength := 20554C uint [ card:?; ]
		CodeData := 204344 binary [ card:1; ]
	}

	Signature := 205349 binary [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock; card:?; ]

	FlashFile := 204646 binary [ parent:ScriptedMicroprocessor; card:1; ]

	ScriptType := 205354 uint [ parent:AddScript,ReplaceScript; card:1; ]
	Script := 4053 string [ parent:AddScript,ReplaceScript; card:1; ]

	Name := 204E41 string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
	PhoneNumber := 1050484E string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
}";

        /// <summary>
        /// Version 27 schema. Compared with 26 it removes LicenseDefinition, SubnetType and
        /// LogicalBlock's BinaryDifferenceBlock, and adds the optional AltRequestFrame and
        /// AltResponseFrame to Microprocessor. Unlike the other strings, this verbatim literal ends
        /// with a line break after the closing brace, so the text passed to the loader carries one
        /// trailing newline.
        /// </summary>
        private readonly string schema27 = @"declare header {
	EBMLVersion := 1;
	EBMLReadVersion := 1;
	EBMLMaxIDWidth := 2;
	EBMLMaxSizeWidth := 8;
	DocType := ""efd"";
	DocTypeVersion := 27;
	DocTypeReadVersion := 27;
}

define elements {
	FileSignature := 204653 binary [ card:1; ]
	
	AudienceType := 204154 uint [ card:*; ]
	HardwareType := 204854 uint [ card:*; ]
	MinimumVersion := 204D56 string [ card:*; ]
	AutoFlashDisabled := 10414644 uint [ card:?; ]
	Description := 204453 string [ card:?; ]
	PreFlashMessage := 1050524D string [ card:?; ]
	PostFlashMessage := 10504F4D string [ card:?; ]
	Comment := 20434F string [ card:*; ]

	Microprocessor := 205550 container [ card:*; ordered:NO; enc:YES; ] {
		AddScript := 10415343 container [ card:*; ]
		ReplaceScript := 10525343 container [ card:*; ]
		SecurityUnlockScript := 205355 binary [ card:1; ]
		CANRequestFrame := 205245 uint [ card:1; ]
		CANResponseFrame := 205253 uint [ card:1; ]
		AltRequestFrame := 10415245 uint [ card:?; ]
		AltResponseFrame := 10415253 uint [ card:?; ]
		BroadcastFrame := 204253 uint [ card:*; ]
		BusType := 204254 uint [ card:1; ]
		ProtocolType := 205054 uint [ card:1; ]
		FlashProcessType := 204654 uint [ card:1; ]
		EraseMethod := 204552 uint [ card:1; ]

		SourceFile := 10534649 container [ card:+; ] {
			SourceFileType := 10534654 uint [ card:1; ]
			SourceFileName := 1053464E string [ card:1; ]
			SourceFileMD5 := 1053464D binary [ card:1; ]
		}

		PropertyDefinition := 205044 container [ card:*; ] {
			PropertyName := 1050514E string [ card:1; ]
			PropertyValue := 10505256 string [ card:1; ]
		}

		LogicalBlock := 204C42 container [ card:+; ordered:NO; ] {
			LogicalBlockType := 104C4254 uint [ card:1; ]
			AddressRange := 204152 container [ card:+; ] {
				StartAddress := 205341 uint [ card:1; ]
				EndAddress := 204541 uint [ card:1; ]
			}

			UpdateControlDefinition := 10554344 container [ card:?; ] {
				UpdateControlType := 10554354 uint [ card:1; ]
				Hash := 4048 binary [ card:?; ]
				LogicalBlockIndex := 104C4249 uint [ card:? ]
			}

			SWIL1 := 204553 container [ card:?; ordered:NO; ]
			SWIL2 := 205053 container [ card:?; ordered:NO; ]
		}
	}

	ScriptedMicroprocessor := 20534D container [ card:*; ordered:NO; enc:YES; ] {
		ProcessScript := 10505343 binary [ card:1; ]
	}

	DWB := 10445742 container [ card:?; ] {
		ApplicationDisableMask := 1041444D uint [ card:?; ]
		ApproximateFlashTime := 10414654 uint [ card:?; ]
		YMEApplicability := 20594d container [ card:*; ] {
			Year := 4059 container [ card:1; ] {
				YearCode := 205941 uint [ card:1; ]
				YearName := 20594E string [ card:1; ]
			}
			Model := 404D container [ card:1; ] {
				ModelCode := 204D43 uint [ card:1; ]
				ModelName := 204D4E string [ card:1; ]
			}
			Engine := 20454E container [ card:?; ] {
				EngineCode := 10454E43 uint [ card:1; ]
				EngineName := 10454E4E string [ card:1; ]
			}
		}

		ChangeNoticeNumber := 10434E4E string [ card:?; ]
		SupplimentalText := 10535554 string [ card:?; ]
		SalesCode := 205343 string [ card:+; ]
		CalibrationDescription := 10434C44 string [ card:1; ]
		PurposeDescription := 10505552 string [ card:1; ]
		ChryslerReleaseEngineer := 10435245 container [ card:1; ]
		SupplierReleaseEngineer := 10535245 container [ card:?; ]
		VehicleCount := 205643 uint [ card:1; ]
		FlashClassification := 204643 uint [ card:1; ]
		ServiceDocument := 205344 string [ card:?; ]
		LaborOpNumber := 104C4F4E string [ card:?; ]
	}

	AuditLog := 20414C container [ card:1; ] {
		LogEntry := 204C45 container [ card:+; ] {
			Author := 204155 string [ card:1; ]
			DateTime := 10435254 uint [ card:1; ]
			ApplicationName := 1046474E string [ card:1; ]
			ApplicationVersion := 10464756 string [ card:1; ]
			ChangeDescription := 10434144 string [ card:1; ]
		}
	}

	ECUAcronym := 10454143 string [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUVariant := 10455641 uint [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUSupplier := 10455355 uint [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUClass := 1045444C string [ parent:Microprocessor,ScriptedMicroprocessor; card:1; ]
	ECUIdentifier := 10454944 string [ parent:Microprocessor; card:1; ]
	TemplateVersion := 205456 uint [ parent:Microprocessor; card:1; ]

	PartNumberDefinition := 10504E44 container [ parent:Microprocessor,ScriptedMicroprocessor; card:?; ] {
		PartNumber := 20504E string [ card:1; ]
		PartNumberType := 10504E54 uint [ card:1; ]
		OldPartNumber := 205350 string [ card:*; ]
		GenericPartNumber := 1047504E string [ card:*; ]
	}

	VersionDefinition := 205644 container [ parent:Microprocessor; card:?; ] {
		SoftwareVersion := 10535756 string [ card:1; ]
		HardwareVersion := 10485756 string [ card:1; ]
		SoftwareNumber := 1053574E string [ card:1; ]
		HardwareNumber := 1048574E string [ card:1; ]
		OldSoftwareVersion := 104F5356 string [ card:*; ]
		OldHardwareVersion := 104F4856 string [ card:*; ]
		OldSoftwareNumber := 104F534E string [ card:*; ]
		OldHardwareNumber :=104F484E string [ card:*; ]
	}

	CompressionMode := 20434D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	EncryptionMode := 20454D uint [ parent:SWIL1,SWIL2,LogicalBlock; card:1; ]

	ChecksumDefinition := 204353 container [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock; card:1; ] {
		ChecksumType := 204354 uint [ card:1; ]
		Checksum := 4043 binary [ card:?; ]
	}

	PhysicalBlock := 205042 container [ parent:SWIL1,SWIL2,LogicalBlock; card:+; ] {
		Address := 4041 uint [ card:1; ]
		UncompressedLength := 20554C uint [ card:?; ]
		CodeData := 204344 binary [ card:1; ]
	}

	Signature := 205349 binary [ parent:Microprocessor,SWIL1,SWIL2,LogicalBlock; card:?; ]

	FlashFile := 204646 binary [ parent:ScriptedMicroprocessor; card:1; ]

	ScriptType := 205354 uint [ parent:AddScript,ReplaceScript; card:1; ]
	Script := 4053 string [ parent:AddScript,ReplaceScript; card:1; ]

	Name := 204E41 string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
	PhoneNumber := 1050484E string [ parent:ChryslerReleaseEngineer,SupplierReleaseEngineer; card:1; ]
}
";

        /// <summary>
        /// Takes the loader that both public methods call through. The set of versions
        /// GetAllSchemas covers is fixed here: adding a version to that result means adding its
        /// string to the array on the next line, at the index it should hold in the returned array.
        /// </summary>
        public EfdSchemaProvider(DocumentLoader documentLoader)
        {
            // Field initializers run before the constructor body, so the four schema fields
            // already hold their text when this array is built. The array holds references to
            // those same strings, in the order 21, 23, 24, 25, and that order is the order of
            // GetAllSchemas' result.
            schemaList = new string[] { schema21, schema23, schema24, schema25 };
            // Nothing in the constructor calls the loader. No schema is parsed at construction
            // time, so a bad schema text or a loader failure shows up only when GetSchema or
            // GetAllSchemas runs.
            this.documentLoader = documentLoader;
        }

        /// <summary>
        /// Gets the EBML schema for a specific EFD format version.
        /// </summary>
        public ElementSchema GetSchema(CodeKind version)
        {
            // Maps each listed CodeKind to its string and passes that string to the loader on
            // every call. Nothing is cached, so asking twice for one version calls
            // ReadDocumentText twice. For example, CodeKind.Code24 selects schema24 and returns
            // whatever the loader yields for that text. Any exception the loader throws reaches
            // the caller unchanged.
            switch (version)
            {
                // Code21's schema is the only one that keeps the ECU fields inside Microprocessor
                // and requires at least one Microprocessor element.
                case CodeKind.Code21:
                    return documentLoader.ReadDocumentText(schema21);
                // No schema string exists for version 22, so the case list jumps from Code21 to
                // Code23.
                case CodeKind.Code23:
                    return documentLoader.ReadDocumentText(schema23);
                // Code24 is the first version whose schema has AuditLog, DWB and
                // VersionDefinition.
                case CodeKind.Code24:
                    return documentLoader.ReadDocumentText(schema24);
                // Code25's text shares schema24's element block, so the two results differ only in
                // what the header's version numbers carry through the loader.
                case CodeKind.Code25:
                    return documentLoader.ReadDocumentText(schema25);
                // Code26 and Code27 are served only here, because schemaList leaves their strings
                // out and GetAllSchemas never returns them.
                case CodeKind.Code26:
                    return documentLoader.ReadDocumentText(schema26);
                case CodeKind.Code27:
                    return documentLoader.ReadDocumentText(schema27);
                // Any other CodeKind, including a number cast to the enum that names no member,
                // yields null rather than an exception. Callers must check the result before using
                // it.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets schemas for the format versions [21, 23, 24, 25].
        /// </summary>
        public ElementSchema[] GetAllSchemas()
        {
            // Sized from schemaList, so the result has exactly one slot per listed string, four as
            // the constructor builds it. Every slot is written by the loop before the array is
            // returned.
            ElementSchema[] array = new ElementSchema[schemaList.Length];
            // Index k of the result matches index k of schemaList: 0 is version 21, 1 is 23, 2 is
            // 24 and 3 is 25. A caller that needs a given version must rely on this position,
            // since the array carries no version labels of its own.
            for (int k = 0; k < schemaList.Length; k++)
            {
                // Each string is parsed afresh on every call, as in GetSchema. If the loader
                // throws partway through, the exception propagates and the partly filled array is
                // never returned.
                array[k] = documentLoader.ReadDocumentText(schemaList[k]);
            }
            // Each slot holds whatever the loader returned for its string. This method adds no
            // null check or filtering of its own.
            return array;
        }
    }
}
