"""Drives the running site (bash site.sh start) over HTTP on 127.0.0.1, with test data of its own put in with psql."""
import datetime
import re
import subprocess
import urllib.parse
import uuid

import pytest
import requests

BASE = "http://127.0.0.1:8080"
PAGE = "/NS/NSPrintPreview.aspx"


def sql(text):
    """Runs SQL with psql; returns what it prints (rows as plain text)."""
    return subprocess.run(["psql", "-h", "127.0.0.1", "-p", "5544", "-U", "postgres", "-d", "cas", "-q", "-tA", "-v", "ON_ERROR_STOP=1"],
                          input=text, text=True, check=True, capture_output=True).stdout


def sign_in(outlet="", user="nurse mary"):
    """A browser session signed in through the stand-in sign-in of stubs/."""
    session = requests.Session()
    session.get(BASE + "/stubs/SignIn.aspx", params={"UserName": user, "OutletCode": outlet, "ReturnUrl": PAGE}).raise_for_status()
    return session


def print_area(session, **query):
    """The PrintAreaDiv of the page for that query, and the whole page."""
    page = session.get(BASE + PAGE + "?" + urllib.parse.urlencode(query)).text
    return page.split('id="PrintAreaDiv">', 1)[1].split("</form>", 1)[0], page


def cell_after(html, label):
    """The text of the cell that follows the cell holding label."""
    return re.search(re.escape(label) + r"</td>\s*<td[^>]*>(.*?)</td>", html).group(1)


def dmy(day):
    return day.strftime("%d/%m/%Y")


@pytest.fixture(scope="session")
def data():
    """An in-patient with two days of intake/output, one with an earlier latest day, one with no entries, one whose entry
    names an item no longer listed as active, a ward with bladder-irrigation columns and one without, a histopathology
    request or two, and I/V particulate reports."""
    k = "T" + uuid.uuid4().hex[:6]
    today = datetime.date.today()
    d = {"pt": k + "P", "ip": k + "A", "ip_pr": k + "B", "ip_none": k + "C", "ip_gone": k + "E", "doc": k + "D",
         "ward_bl": k + "W1", "ward": k + "W2", "today": today, "yday": today - datetime.timedelta(days=1)}
    day = lambda n: (today - datetime.timedelta(days=n)).isoformat()
    # Rows that may be there already are added only where missing, and only those added are taken out at the end.
    added = sql("""
INSERT INTO HOSPITAL VALUES ('0', 'Test General Hospital', '1 Test Road') ON CONFLICT DO NOTHING RETURNING 'HOSPITAL', HOSP_CODE;
INSERT INTO INOUT_ITEM VALUES ('FIRSTIN', 'O1', 'Water', '1'), ('SECONDIN', 'P1', 'Normal Saline', '1'),
    ('FIRSTIN', 'B1', 'Glycine', '1'), ('FIRSTOUT', 'BO1', 'Bladder Wash', '1'), ('FOURTHOUT', 'V1', 'Vomitus', '1')
    ON CONFLICT DO NOTHING RETURNING ITEM_TYPE, ITEM_CODE;""").split()
    sql(f"""
INSERT INTO PATIENT VALUES ('{d["pt"]}', 'Mr.', 'john test', 'M', '1980-01-01');
INSERT INTO DOCTOR VALUES ('{d["doc"]}', 'Dr. Ann Lee', 'MBBS, MD', 'Urology');
INSERT INTO IPADMISSION VALUES ('{d["ip"]}', '{d["pt"]}', '{d["doc"]}', '2026-12-01 09:30', 'Ward A', 'B-7'),
    ('{d["ip_pr"]}', '{d["pt"]}', '{d["doc"]}', '2026-11-01 09:30', 'Ward A', 'B-8'),
    ('{d["ip_none"]}', '{d["pt"]}', '{d["doc"]}', '2026-10-01 09:30', 'Ward A', 'B-9'),
    ('{d["ip_gone"]}', '{d["pt"]}', '{d["doc"]}', '2026-09-01 09:30', 'Ward A', 'B-6');
INSERT INTO NURSESTATION_PARAM VALUES ('{d["ward_bl"]}', TRUE), ('{d["ward"]}', FALSE);
INSERT INTO INTAKEOUTPUT (IP_NO, INDATE, WEIGHT) VALUES ('{d["ip"]}', '{day(0)}', 69), ('{d["ip"]}', '{day(1)}', 70),
    ('{d["ip_pr"]}', '{day(3)}', 60), ('{d["ip_pr"]}', '{day(4)}', 60), ('{d["ip_pr"]}', '{day(5)}', 61),
    ('{d["ip_gone"]}', '{day(0)}', 70);
INSERT INTO INTAKEOUTPUT_ENTRY (SLNO, INTAKETIME, ITEM_OR, VALUE_ORA, OUT_URINE)
    SELECT SLNO, INDATE + TIME '08:00', '{k}I', 200, 150 FROM INTAKEOUTPUT WHERE IP_NO = '{d["ip_gone"]}';
INSERT INTO INTAKEOUTPUT_ENTRY (SLNO, INTAKETIME, ION_INTAKENGT, ITEM_OR, VALUE_ORA, ITEM_PAR, VALUE_PAR, BLADDERINITEM,
    IN_BLADDERVALUE, OUT_URINE, OUT_OTHITEM, OUT_OTHVALUE, BLADDEROUTITEM, OUT_BLADDERVALUE, NGTOUT)
    SELECT SLNO, INDATE + TIME '08:00', 50, 'O1', 200, 'P1', 500, 'B1', 1000, 300, 'V1', 100, 'BO1', 900, 0
        FROM INTAKEOUTPUT WHERE IP_NO = '{d["ip"]}' AND INDATE = '{day(0)}'
    UNION ALL SELECT SLNO, INDATE + TIME '14:00', NULL, NULL, 150, NULL, 0, NULL, 0, 250, NULL, 0, NULL, 0, 20
        FROM INTAKEOUTPUT WHERE IP_NO = '{d["ip"]}' AND INDATE = '{day(0)}'
    UNION ALL SELECT SLNO, INDATE + TIME '09:00', NULL, 'O1', 400, NULL, 0, NULL, 0, 100, NULL, 0, NULL, 0, 0
        FROM INTAKEOUTPUT WHERE IP_NO = '{d["ip"]}' AND INDATE = '{day(1)}'
    UNION ALL SELECT SLNO, INDATE + TIME '09:00', NULL, 'O1', 123, NULL, 0, NULL, 0, 23, NULL, 0, NULL, 0, 0
        FROM INTAKEOUTPUT WHERE IP_NO = '{d["ip_pr"]}' AND INDATE = '{day(3)}'
    UNION ALL SELECT SLNO, INDATE + TIME '09:00', NULL, 'O1', 999, NULL, 0, NULL, 0, 0, NULL, 0, NULL, 0, 0
        FROM INTAKEOUTPUT WHERE IP_NO = '{d["ip_pr"]}' AND INDATE = '{day(5)}';
INSERT INTO INFUSION_TRANSFUSION (IP_NO, GIVEN_TIME, QTY) VALUES ('{d["ip"]}', '{day(0)} 10:00', 500),
    ('{d["ip"]}', '{day(1)} 07:00', 250), ('{d["ip"]}', '{day(1)} 05:00', 99);
INSERT INTO PATHOLOGY_REQUEST VALUES ('1', '{d["pt"]}', '{d["ip"]}', 'PD1', '{d["doc"]}', 7, 'Lump <b>2cm</b>', 'USG mass',
    'Scope clear', 'Fibroadenoma', '2026-12-12', 'Breast tissue', 'Spec one', 'Spec two', 'Spec three', 'Spec four',
    'Spec five', 'Spec six', 'Spec seven', 'Spec eight', 'Spec nine', 'Urgent please');
INSERT INTO PATHOLOGY_REQUEST (PR_SLNO, PT_NO, IP_NO, PD_CODE, DO_CODE, NPD_CODE) VALUES ('2', '{d["pt"]}', '{d["ip"]}', 'PD1', '{d["doc"]}', 7);
""")
    slnos = {}
    for status in ("Y", "N"):
        sql(f"""
INSERT INTO IV_PARTICULATE (PT_NO, IP_NO, IPC_SOLUTION, IPC_BATCHNO, IPC_COMPANY, IPC_MEDICINEADDED, MEDICINE, IPD_STARTTIME,
    IPD_PARTICLENOTICED, IPC_STARTEDPERSON, IPC_NOTICEDPERSON, IPC_ACTIONDISCONTINUE, IPC_ACTIONSEAL, IPC_ACTIONSENDNS,
    IPC_ACTIONINFORM, IPD_DATE, IPC_STATUS, IPC_RECEIVEPERSON, IPD_RECEIPTDATE, IPC_PHARMACYACTION, IPC_SUPERVISORINFORM,
    IPC_FINALREPORT, IPC_NSINFORM)
VALUES ('{d["pt"]}', '{d["ip"]}', 'Normal saline', 'B123', 'Acme Pharma', 'Y', 'Potassium chloride', '2026-12-13 14:07',
    '2026-12-13 15:00', 'nurse ann', 'nurse bob', 'Y', 'N', 'Y', 'N', '2026-12-13 15:30', '{status}', 'pharm carl',
    '2026-12-13 17:00', 'Returned to supplier', 'Y', 'Fibres found', 'Informed');""")
        slnos[status] = sql(f"SELECT MAX(SLNO) FROM IV_PARTICULATE WHERE IP_NO = '{d['ip']}'").strip()
    d["iv_pharmacy"], d["iv_nursing"] = slnos["Y"], slnos["N"]
    yield d
    rows = ", ".join(f"('{key}')" for key in added) or "(NULL)"
    sql(f"""
DELETE FROM INTAKEOUTPUT_ENTRY WHERE SLNO IN (SELECT SLNO FROM INTAKEOUTPUT WHERE IP_NO LIKE '{k}%');
DELETE FROM INTAKEOUTPUT WHERE IP_NO LIKE '{k}%';
DELETE FROM INFUSION_TRANSFUSION WHERE IP_NO LIKE '{k}%';
DELETE FROM PATHOLOGY_REQUEST WHERE IP_NO LIKE '{k}%';
DELETE FROM IV_PARTICULATE WHERE IP_NO LIKE '{k}%';
DELETE FROM IPADMISSION WHERE IP_NO LIKE '{k}%';
DELETE FROM PATIENT WHERE PT_NO LIKE '{k}%';
DELETE FROM DOCTOR WHERE DO_CODE LIKE '{k}%';
DELETE FROM NURSESTATION_PARAM WHERE OUTLET_CODE LIKE '{k}%';
DELETE FROM INOUT_ITEM WHERE ITEM_TYPE || '|' || ITEM_CODE IN (VALUES {rows});
DELETE FROM HOSPITAL WHERE 'HOSPITAL|' || HOSP_CODE IN (VALUES {rows});""")
