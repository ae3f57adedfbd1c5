-- Stand-in for the access-control system's MapsVector table, with a few sample maps.
DROP TABLE IF EXISTS MapsVector;
CREATE TABLE MapsVector (
    Name varchar(255) PRIMARY KEY,
    Description varchar(255),
    Data bytea NOT NULL
);
INSERT INTO MapsVector (Name, Description, Data) VALUES
    ('Floor 1/North', 'North wing of the first floor', '\x00ff0d0a'),
    ('Floor 2', 'Second floor', '\x4d560200'),
    ('Lobby', 'Main entrance hall', '\x4c6f626279'),
    ('Parking', 'Underground car park', '\x50ff');
