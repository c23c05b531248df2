CREATE TABLE Blogs (BlogID INTEGER PRIMARY KEY, Name TEXT, SubTitle TEXT, ShortName TEXT);
CREATE TABLE Posts (PostID INTEGER PRIMARY KEY, Title TEXT, Summary TEXT, Timestamp DATETIME, BlogId INT, Body TEXT, AllowComments BIT, PostCategoryID INT);
CREATE TABLE Comments (CommentID INTEGER PRIMARY KEY, PostID INT, Author TEXT, Body TEXT, Timestamp DATETIME, Email TEXT, Title TEXT);
CREATE TABLE PostCategories (PostCategoryID INTEGER PRIMARY KEY, Name TEXT, BlogID INT);
INSERT INTO Blogs (Name, SubTitle, ShortName) VALUES ('Stamp Blog', 'A Stamp Blog', 'stampblog');
INSERT INTO Blogs (Name, SubTitle, ShortName) VALUES ('Social Capital Blog', 'A Social Capital Blog', 'socialcapitalblog');
