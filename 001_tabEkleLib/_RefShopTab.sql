-- tabEkle formunun okuyup yazdığı mağaza sekmesi tablosu.
CREATE TABLE [dbo].[_RefShopTab] (
    [Service] int NOT NULL,
    [Country] int NOT NULL,
    [CodeName128] varchar(129) NOT NULL PRIMARY KEY,
    [RefTabGroupCodeName] varchar(129) NOT NULL,
    [StrID128_Tab] varchar(129) NOT NULL
);
