-- PostgreSQL schema of the tables and views that the desktop client reads and writes through the
-- server: schemas extra, history and the default one (public). Plain tables, except MultiCard,
-- which the code only reads. Safe to load more than once.
--
-- Rows are updated and deleted by the table's primary key, which is the first column of every
-- update the code sends. Columns that the code unboxes as a value type (bool, Int16, DateTime)
-- and does not always write are NOT NULL with a default.

SET client_min_messages = warning;

CREATE SCHEMA IF NOT EXISTS extra;
CREATE SCHEMA IF NOT EXISTS history;

-- Requests that name no schema (AccessSetsTab.cs "AllAccessSet", VehiclePage.cs "AllVehicle")
-- find the extra and history tables too.
DO $$
BEGIN
    EXECUTE format('ALTER DATABASE %I SET search_path = public, extra, history', current_database());
END
$$;

-- Access sets: AccessSetForm.cs, AccessSetsTab.cs, ISAccessManagementView.cs.
CREATE TABLE IF NOT EXISTS extra."AllAccessSet"
(
    id                uuid PRIMARY KEY,
    name              text,
    user_level        integer NOT NULL DEFAULT 0,
    notes             text,
    download_required boolean NOT NULL DEFAULT false
);

-- Access set to access entry (project node ID) links: AccessSetForm.cs, AccessSetsTab.cs,
-- ISAccessManagementView.cs. A deleted access set takes its links along (AccessSetsTab.cs deletes
-- only the set).
CREATE TABLE IF NOT EXISTS "AccessSetsToAccessEntries"
(
    access_set_id   uuid    NOT NULL REFERENCES extra."AllAccessSet" (id) ON DELETE CASCADE,
    access_entry_id integer NOT NULL,
    PRIMARY KEY (access_set_id, access_entry_id)
);

-- Access set to token links: TokenAccessPage.cs.
CREATE TABLE IF NOT EXISTS "AccessSetsToTokens"
(
    access_set_id uuid NOT NULL REFERENCES extra."AllAccessSet" (id) ON DELETE CASCADE,
    token_id      uuid NOT NULL,
    PRIMARY KEY (access_set_id, token_id)
);

-- Personnel: ISAccessManagementView.cs (row key "id"); TokensTab.cs. The photo is taken
-- with ImageCaptureForm through the card data screen's photo field (DatabaseField).
CREATE TABLE IF NOT EXISTS extra."AllPersonnel"
(
    id          uuid PRIMARY KEY,
    name_first  text,
    name_last   text,
    name_middle text,
    notes       text,
    photo       bytea
);
ALTER TABLE extra."AllPersonnel" ADD COLUMN IF NOT EXISTS photo bytea;

-- Tokens (cards) of personnel: ISAccessManagementView.cs (token_id); TokenBadgePage.cs (badge_id);
-- TokenDataPage.cs.
CREATE TABLE IF NOT EXISTS extra."CardToken"
(
    token_id        uuid PRIMARY KEY,
    personnel_id    uuid,
    card_number     bigint,
    site_code       bigint,
    card_format     smallint,
    badge_id        integer,
    deactivate_date timestamp
);

-- A card (number and site code) belongs to one token only: saving a second token with the same
-- card is refused (TokensTab shows the Database Error and keeps the edit open).
CREATE UNIQUE INDEX IF NOT EXISTS "CardToken_card" ON extra."CardToken" (card_number, site_code);

-- One card per person, person and card fields in one row: BrinenoTagEditForm.cs, ISBrinenoView.cs,
-- ISAccessManagementView.cs.
CREATE TABLE IF NOT EXISTS extra."SingleCard"
(
    token_id        uuid PRIMARY KEY,
    personnel_id    uuid NOT NULL DEFAULT gen_random_uuid(),
    card_number     bigint,
    site_code       bigint,
    card_format     smallint,
    name_first      text,
    name_last       text,
    name_middle     text,
    room            text,
    notes           text,
    assigned_to     smallint  NOT NULL DEFAULT 0,
    admission_date  timestamp NOT NULL DEFAULT '2000-01-01 00:00:00',
    low_battery     boolean   NOT NULL DEFAULT false,
    photo           bytea,
    photo_id        uuid,
    deactivate_date timestamp
);

-- Several cards per person, read only: ISAccessManagementView.cs (View Card Record) and
-- TokensTab's search, which filters on person and card fields together. A person without a card
-- has one row with no token. (Columns may only be added at the end.)
CREATE OR REPLACE VIEW extra."MultiCard" AS
    SELECT p.id AS personnel_id, t.token_id, t.card_number, t.site_code, t.card_format,
           p.name_first, p.name_last, p.name_middle, p.notes, t.badge_id, t.deactivate_date
    FROM extra."AllPersonnel" p
    LEFT JOIN extra."CardToken" t ON t.personnel_id = p.id;

-- Vehicles of personnel: VehiclePage.cs.
CREATE TABLE IF NOT EXISTS extra."AllVehicle"
(
    id           uuid PRIMARY KEY,
    personnel_id uuid,
    make         text,
    model        text
);

-- Timed scheduled events (event_id is a project node ID): ISScheduledEventsView.cs. "active" is
-- never written by the code; the stand-in runs no event, so none is active (as the grid shows a
-- row that it has just added).
CREATE TABLE IF NOT EXISTS "ScheduledEvent"
(
    id       uuid PRIMARY KEY,
    event_id integer,
    start    timestamp,
    stop     timestamp,
    active   boolean NOT NULL DEFAULT false
);

-- Activity history (point changes and card reads): ISVideoView.cs (event_type_id 2, alarms);
-- TokenActivityPage.cs (event_type_id 1, card reads); ISAccessManagementView.cs.
CREATE TABLE IF NOT EXISTS history."Activity"
(
    id            bigserial PRIMARY KEY,
    "time"        timestamp NOT NULL DEFAULT now(),
    event_type_id smallint,
    rtu_name      text,
    point_id      integer,
    point_name    text,
    state         boolean,
    status        text,
    token_id      uuid
);
